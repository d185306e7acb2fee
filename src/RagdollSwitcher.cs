using UnityEngine;

/// <summary>
/// Switches a model between its Animator and loose physics bodies: the bodies under it lie still
/// while it is animated and fall freely as a ragdoll.
/// </summary>
public class RagdollSwitcher : MonoBehaviour {
	public Animator animator;

	public void EnableRagdoll(bool isEnabled) {
		foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>(true)) {
			body.isKinematic = !isEnabled;
			body.detectCollisions = isEnabled;
			foreach (Collider part in body.GetComponents<Collider>()) {
				part.enabled = isEnabled;
			}
		}
		if (animator) {
			animator.enabled = !isEnabled;
		}
	}
}
