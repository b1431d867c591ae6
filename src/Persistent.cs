/*
 * Keeps this GameObject alive across scene loads by calling DontDestroyOnLoad in Awake.
 */
using UnityEngine;

public class Persistent : MonoBehaviour {
	public void Awake () {
		DontDestroyOnLoad(gameObject);
	}
}
