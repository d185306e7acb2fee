// Stand-in for the effect pack's DestroyObject: removes its object DestroyTime seconds after it
// starts, first raising onDestroyObject.
using UnityEngine;

public class DestroyObject : MonoBehaviour
{
	public float DestroyTime = 2f;
	public System.Action onDestroyObject;

	void Start() { Invoke("DestroyNow", DestroyTime); }

	void DestroyNow()
	{
		if (onDestroyObject != null) onDestroyObject();
		Destroy(gameObject);
	}
}
