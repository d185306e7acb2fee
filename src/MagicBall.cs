using UnityEngine;

/// <summary>
/// A thrown fireball or frost ball: flies straight ahead from its thrower and, on the first thing
/// it meets, reports everything within its blast radius through onHit, then is gone.
/// </summary>
public class MagicBall : MonoBehaviour {
	public float radius = 0.5f;
	public float blastRadius = 3f;
	public float lifeTime = 3f;
	public LayerMask hitLayers = -1;
	public System.Action<Collider[], int> onHit;

	Transform thrower;
	Vector3 velocity;
	int damage;
	bool isFlying;

	/// <summary>
	/// The force is applied as one physics step's push on a unit mass, as AddForce would.
	/// </summary>
	public void Throw(Transform thrower, int damage, float force) {
		this.thrower = thrower;
		this.damage = damage;
		transform.SetParent(null, true);
		velocity = thrower.forward * force * Time.fixedDeltaTime;
		isFlying = true;
		Destroy(gameObject, lifeTime);
	}

	void Update() {
		if (!isFlying) {
			return;
		}
		foreach (Collider other in Physics.OverlapSphere(transform.position, radius, hitLayers.value)) {
			if (!other.isTrigger && !other.transform.IsChildOf(thrower.root) && !other.transform.IsChildOf(transform)) {
				Explode();
				return;
			}
		}
		transform.position += velocity * Time.deltaTime;
	}

	void Explode() {
		isFlying = false;
		if (onHit != null) {
			onHit(Physics.OverlapSphere(transform.position, blastRadius, hitLayers.value), damage);
		}
		Destroy(gameObject);
	}
}
