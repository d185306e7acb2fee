using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// ReSharper disable once CheckNamespace

/// <summary>
/// Simple touch joystick for use in apps and games
/// </summary>
public class TouchJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	/// <summary>
	/// Useful for actions that don`t require big area like rotation View or something else.
	/// </summary>
	public enum ForceType: int { Linear, Cubic, Exp }

	[SerializeField]
	protected RectTransform back;

	[SerializeField]
	protected RectTransform thumb;
	[SerializeField]
	protected ForceType forceType;
	Vector2 centerPoint;
	Vector2 size;
	Vector2 axis = Vector2.zero;
	Vector2 rawAxis = Vector2.zero;

	bool thumbDrag;
	float radius;
	Vector3 thumbStartPoisition;

	Vector2 localClickPoint = Vector2.zero;

	/**
     *  Gets the angle in rad of joystick handler
     *  For example in case of Android Touch Joystick
     *  UP   -> 0
     *  RIGHT-> Pi/2
     *  DOWN -> Pi or -Pi
     *  LEFT -> -Pi/2
     */

	public float GetAngleRad()
	{
		// Atan2 takes x first, so zero points up and angles grow clockwise; the centre returns
		// zero.
		return (rawAxis.x == 0 && rawAxis.y == 0) ? 0 : Mathf.Atan2(rawAxis.x, rawAxis.y);
	}

	/**
     * Gets the intencity (velocity) of the joystick handle from 0 to 1
     * depends on what type of force was set
     */

	public float GetForce()
	{
		return axis.magnitude;
	}
	/**
     * Gets the axis of the joystick handle,
     * [0,0] means that the handle is in the center.
     * [-1,-1] means that in the left bottom corner
     * and [1,1] means that in the right upper corner
     */
	public Vector2 Axis { get { return axis; } }

	/**
     * returns untransformed by Force Type axis of joystick.
     */
	public Vector2 RawAxis { get { return rawAxis; } }



	void Start()
	{
		axis = Vector2.zero;
		rawAxis = Vector2.zero;

		size = new Vector2(back.rect.width, back.rect.height);
		// Rect size is in canvas units; scaling by the canvas factor converts it to the screen
		// pixels used by mouse positions.
		size *= back.root.GetComponentInChildren<Canvas>().scaleFactor;

		// Only width sets the radius, so a non-square back still gives a circular range.
		radius = size.x/2;

		// The thumb's screen position at start is the centre; moving the joystick later leaves
		// this stale.
		thumbStartPoisition = thumb.transform.position;

		Reset();
	}

	void Update()
	{
		if(thumbDrag)
		{
			Vector3 globalPoint = ClampThumbPosition(Input.mousePosition, thumbStartPoisition, radius);
			thumb.transform.position = globalPoint;

			// Dividing by the radius keeps each raw component within -1..1 because the thumb is
			// clamped to the circle.
			rawAxis.Set( (globalPoint.x - thumbStartPoisition.x) / radius, (globalPoint.y - thumbStartPoisition.y) / radius );

			float angleRad = GetAngleRad();
			float magnitude = rawAxis.magnitude;

			switch (forceType)
			{
				case ForceType.Cubic:
					// Squaring the magnitude softens small deflections: half deflection gives
					// 0.25.
					magnitude *= magnitude;
					break;
				case ForceType.Exp:
					// Maps 0..1 onto 0..1 along an exponential curve: half deflection gives about
					// 0.38.
					magnitude = (Mathf.Exp(magnitude)-1)/(Mathf.Exp(1)-1);
					break;
				default:
					break;
			}
			// Sin for x and Cos for y match the Atan2(x, y) angle, rebuilding the direction with
			// the reshaped length.
			axis.Set(magnitude * Mathf.Sin(angleRad), magnitude * Mathf.Cos(angleRad));
		}
	}

	Vector3 ClampThumbPosition(Vector3 inputPoint, Vector3 centerPoint, float localRadius)
	{
		localClickPoint.Set(inputPoint.x - centerPoint.x, inputPoint.y - centerPoint.y);

		float magnitude = localClickPoint.magnitude;
		if(magnitude > localRadius)
		{
			float ratioY = (localClickPoint.y) / magnitude;
			float ratioX = (localClickPoint.x) / magnitude;

			localClickPoint.Set( localRadius*ratioX, localRadius*ratioY );
			// The z component is set to zero when clamped.
			inputPoint.Set(localClickPoint.x+centerPoint.x, localClickPoint.y+centerPoint.y, 0f);
		}

		return inputPoint;
	}
	/// <summary>
	/// Used as EventTrigger for press joystick action
	/// </summary>
	public void OnThumbPress()
	{
		thumbDrag = true;
	}

	/// <summary>
	/// Used as EventTrigger for release joystick action
	/// </summary>
	public void OnThumbRelease()
	{
		Reset();
	}

	void Reset()
	{
		thumbDrag = false;
		// Snaps the thumb back so the next drag starts from the centre.
		thumb.transform.position = thumbStartPoisition;
		axis.Set(0,0);
		rawAxis.Set(0,0);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		OnThumbPress();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		OnThumbRelease();
	}
}
