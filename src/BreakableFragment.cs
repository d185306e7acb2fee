/*
 * Destroys each fragment once no camera renders it anymore.
 */
using UnityEngine;

public class BreakableFragment : MonoBehaviour
{
	private void OnBecameInvisible ()
	{
		DestroyObject (gameObject);
	}
}
