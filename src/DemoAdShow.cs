/*
 * Shows a cached Airpush ad on Start, then loads the level whose name is stored in PlayerPrefs
 * under "AdTo" when the ad is destroyed or reports an error.
 */
using UnityEngine;
using AirpushSDK;

public class DemoAdShow : MonoBehaviour {

    public AdListenerManager m_AdListener;

    public CallAdManager m_adManager = null;



    void Awake()
    {
    }


    // Use this for initialization
    void Start()
    {
        m_adManager.call_ShowCachedAd();
    }



    /// <summary>
    /// The handlers are attached here and detached in OnDisable, so they don't run while the object
    /// is disabled.
    /// </summary>
    void OnEnable()
    {
        m_AdListener.OnAdDestroyed += LoadNextLevel;
        m_AdListener.OnAdStarted += AdStarted;
        m_AdListener.OnErrorOccurred += AdError;
    }

    void OnDisable()
    {
        m_AdListener.OnAdDestroyed -= LoadNextLevel;
        m_AdListener.OnAdStarted -= AdStarted;
        m_AdListener.OnErrorOccurred -= AdError;
    }

    private void LoadNextLevel()
    {
        Application.LoadLevel(PlayerPrefs.GetString("AdTo"));

    }
    private void AdStarted()
    {
    }
    private void AdError() {
        Application.LoadLevel(PlayerPrefs.GetString("AdTo"));
    }

}
