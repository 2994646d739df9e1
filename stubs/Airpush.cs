// Stand-in for the Airpush ad SDK, an ad service: showing the cached ad tells the scene's
// AdListenerManager that an ad started, then that it closed. Nothing is shown.
using System;
using UnityEngine;

namespace AirpushSDK {
	public class AdListenerManager : MonoBehaviour {
		public Action OnAdDestroyed, OnAdStarted, OnErrorOccurred;
	}
}

public class CallAdManager : MonoBehaviour {
	public void call_ShowCachedAd () {
		var listener = FindObjectOfType<AirpushSDK.AdListenerManager>();
		listener.OnAdStarted?.Invoke();
		listener.OnAdDestroyed?.Invoke();
	}
}
