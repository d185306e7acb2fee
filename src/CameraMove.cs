/*
 * Tweens the camera linearly for one second to targetPos and targetAngles in local space. It then
 * enables SmoothFollow and reports completion through IsAnimDone. Both tweens call
 * MovementComplete, which only sets the same flag and component state again.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour 
{
	public Vector3 targetPos;
	public Vector3 targetAngles;
	bool isAnimDone;

	private void Start ()
	{
		isAnimDone = false;

		iTween.MoveTo (gameObject, iTween.Hash (
			"time", 1f,
			"islocal", true,
			"x", targetPos.x, "y", targetPos.y, "z", targetPos.z,
			"easetype", iTween.EaseType.linear,
			"onCompleteTarget", gameObject, "onComplete", "MovementComplete"
		));

		iTween.RotateTo (gameObject, iTween.Hash (
			"time", 1f,
			"islocal", true,
			"x", targetAngles.x, "y", targetAngles.y, "z", targetAngles.z,
			"easetype", iTween.EaseType.linear, 
			"onCompleteTarget", gameObject, "onComplete", "MovementComplete"
		));
	}

	void MovementComplete ()
	{
		isAnimDone = true;
		gameObject.GetComponent<SmoothFollow> ().enabled = true;
	}

	public bool IsAnimDone {
		get {
			return isAnimDone;
		}
	}
}
