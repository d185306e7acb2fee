/*
 * Plays this object's AudioSource when something tagged Player collides with it.
 */
using UnityEngine;

public class PlaySoundOnHit : MonoBehaviour {
	void OnCollisionEnter (Collision other) {
		if (other.transform.CompareTag ("Player") && GetComponent<AudioSource> ()) {
			GetComponent<AudioSource> ().Play ();
		}
	}
}
