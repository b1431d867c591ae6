/*
 * Plays the Animation component's default clip when the object starts.
 */
using UnityEngine;

public class SeriouslyPlayAnimation : MonoBehaviour {
	
	void Start () {
		GetComponent<Animation>().Play();
	}
}
