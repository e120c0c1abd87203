/*
 * Forces a fullscreen 1200x700 resolution and stops the screen from sleeping.
 */
using UnityEngine;

public class FixedScreenSize : MonoBehaviour {

	void Start () {
		Screen.SetResolution(1200, 700, true);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
}
