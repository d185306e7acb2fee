// Stand-in for the standard assets' SmoothFollow camera script: it keeps the camera behind and
// above its target, easing height and turn, and looks at lookAtTransform (or the target).
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public Transform lookAtTransform;
	public float distance = 10f;
	public float height = 5f;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;

	void LateUpdate()
	{
		if (target == null) return;
		float wantedAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		float angle = Mathf.LerpAngle(transform.eulerAngles.y, wantedAngle, rotationDamping * Time.deltaTime);
		float y = Mathf.Lerp(transform.position.y, wantedHeight, heightDamping * Time.deltaTime);
		Vector3 p = target.position - Quaternion.Euler(0f, angle, 0f) * Vector3.forward * distance;
		transform.position = new Vector3(p.x, y, p.z);
		transform.LookAt(lookAtTransform != null ? lookAtTransform : target);
	}
}
