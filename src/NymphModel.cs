/*
 * Passes the BlowPetalsComplete call on to onBlowPetalsCompleteAction, with itself, when a handler
 * is set.
 */
using UnityEngine;

public class NymphModel : MonoBehaviour {
	public System.Action<NymphModel> onBlowPetalsCompleteAction;
	
	void BlowPetalsComplete()
	{
		if(onBlowPetalsCompleteAction != null)
		{
			onBlowPetalsCompleteAction(this);
		}
	}
}
