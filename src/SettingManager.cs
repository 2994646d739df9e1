/*
 * Declares a MonoBehaviour with no members, so Engine finds no messages to call on it.
 */
using UnityEngine;

public class SettingManager : MonoBehaviour {
}
