/*
 * Keeps the camera at a fixed offset from a target and turns it from virtual-input rotation, every
 * frame after regular updates. OnEnable finds the target, falling back to the object tagged
 * Player, and disables the component if there is none. Start then caches the transform and can
 * take the offset from where the camera was placed in the scene, and LateUpdate uses both.
 */
using UnityEngine;
using Axis = VirtualInput.Axis;

/// <summary>
/// Simplistic follow camera script. 
/// DIsclaimer: note that the sensitivity values are hardcoded for readability and self-containment
/// </summary>
public class CameraFollow : MonoBehaviour
{
	#region Inspector

	[SerializeField, Tooltip("Assign target transform to follow, leave blank to search for Player tag")]
	protected Transform target;
	
	[SerializeField, Tooltip("Manually defined camera offset")]
	protected Vector3 cameraOffset;

	[SerializeField, Tooltip("Override manual setting, use editor setup")]
	protected bool useEditorOffset;

	[SerializeField, Tooltip("Camera rotation speed, axis aligned")]
	protected Vector2 rotationSpeed = new Vector2(50, 0.0f);

	[SerializeField, Tooltip("VirtualAxis to use for horizontal camera rotation")]
	protected Axis horizontalAxis = Axis.Horizontal;

	[SerializeField, Tooltip("VirtualAxis to use for vertical camera rotation")]
	protected Axis verticalAxis ;
	#endregion

	#region Properties

	private Transform transformRef;
	private Vector2 camRotation;

	#endregion

	#region Unity Lifecycle

	void OnEnable()
	{
		if (target == null)
		{
			var player = GameObject.FindGameObjectWithTag("Player");
			if (player != null) 
			{ 
				target = player.transform; 
			}
		}
		
		if (target == null)
		{
			Debug.LogWarning("CameraFollow > please assign target for the camera follow");
			// Disabling here means LateUpdate never runs without a target.
			this.enabled = false;
		}
	}

	// Use this for initialization
	void Start()
	{
		transformRef = this.transform;
		camRotation = Vector2.zero;

		if (useEditorOffset)
		{
			// With the camera at (0,5,-10) and the target at (0,0,0), the offset becomes
			// (0,5,-10).
			cameraOffset = this.transformRef.position - target.position;
		}
	}

    // Updated after the regular update
    void LateUpdate()
    {
		// follow target
        transformRef.position = target.transform.position + cameraOffset;

		// camera rotation
		float rotation = VirtualInput.GetRotation(horizontalAxis, verticalAxis);
		// The angle becomes a sine/cosine pair: a rotation of 0 gives (0,1), so yaw is zero and
		// pitch comes only from rotationSpeed.y, which defaults to 0.
		camRotation.Set(Mathf.Sin(rotation), Mathf.Cos(rotation));
		camRotation.x *= rotationSpeed.x;
		camRotation.y *= rotationSpeed.y;
		camRotation *= Time.deltaTime;
		// Yaw turns about the world up axis, while the pitch below, scaled by -5, turns about the
		// camera's own axis.
		transformRef.Rotate(0.0f, camRotation.x, 0.0f, Space.World);
        transformRef.Rotate(camRotation.y * -5, 0.0f, 0.0f);
    }
	#endregion
}
