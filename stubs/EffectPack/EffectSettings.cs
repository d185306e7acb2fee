// Stand-in for the effect pack's EffectSettings: the effect flies at MoveSpeed to its Target,
// where its collider meets what it was aimed at, and is removed DestroyTimeDelay seconds later.
using UnityEngine;

public class EffectSettings : MonoBehaviour
{
	public GameObject Target;
	public float MoveSpeed = 20f;
	public float DestroyTimeDelay = 0.5f;
	bool arrived;

	void Update()
	{
		if (arrived || Target == null) return;
		Vector3 to = Target.transform.position;
		transform.position = Vector3.MoveTowards(transform.position, to, MoveSpeed * Time.deltaTime);
		if (transform.position == to) {
			arrived = true;
			Destroy(gameObject, DestroyTimeDelay);
		}
	}
}
