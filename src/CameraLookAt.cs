/*
 * Runs an intro camera move. Once the player is initialized, it waits 1.5 seconds, attaches the
 * spline path to the player at a fixed local pose and starts moving along it. Meanwhile LateUpdate
 * keeps the camera aimed at the player's TargetHead child.
 */
using UnityEngine;

public class CameraLookAt : MonoBehaviour 
{
	Transform target;
	Transform myTransform;

	float speed = 5f;

	// Use this for initialization
	void Start () 
	{
		if (GameController.SharedController ()) {
			GameController.SharedController ().onInitPlayer += OnInitPlayer;
		}
	}

	void OnInitPlayer ()
	{
		// Unsubscribing makes the setup run only once.
		GameController.SharedController ().onInitPlayer -= OnInitPlayer;
		target = GameController.SharedController().player.transform.FindChild ("TargetHead");
		myTransform = transform;

		Invoke ("StartMove", 1.5f);
	}

	public void SetSpeed (float speed)
	{
		this.speed = speed;
	}

	void StartMove ()
	{
		Transform t = GetComponent<SWS.splineMove> ().pathContainer.transform;
		t.SetParent (GameController.SharedController().player.transform);
		t.localScale = Vector3.one;
		// Parenting before setting the local pose puts the path at this offset relative to the
		// player wherever the player is.
		t.localPosition = new Vector3 (-0.06399586f, 2.068001f, 1.22649f);
		t.localEulerAngles = new Vector3 (0, -92.76189f, 0);

		GetComponent<SWS.splineMove> ().speed = speed;
		GetComponent<SWS.splineMove> ().StartMove ();
	}
	// Update is called once per frame
	void LateUpdate () 
	{
		if (target) {
			myTransform.LookAt (target);
		}
	}

	public void RevertToNormalCamera ()
	{
		gameObject.GetComponent<KTCamera> ().enabled = true;
	}
}
