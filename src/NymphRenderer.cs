/*
 * Passes Unity's OnBecameInvisible on to onBecameInvisibleAction, with itself, when a handler is
 * set.
 */
using UnityEngine;

public class NymphRenderer : MonoBehaviour {
	public System.Action<NymphRenderer> onBecameInvisibleAction;
	
	void OnBecameInvisible()
	{
		if(onBecameInvisibleAction != null)
		{
			onBecameInvisibleAction(this);
		}
	}
}
