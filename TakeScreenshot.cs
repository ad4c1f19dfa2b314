/*
 * A Unity component whose per-frame Update callback performs no work.
 */
using UnityEngine;

public class TakeScreenshot : MonoBehaviour {

	void Update () {
	
	}
}
