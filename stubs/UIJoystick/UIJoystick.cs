// Stand-in for the UIJoystick kit: a stick driven by dragging; the drag from where it was pressed,
// over radius, gives a value of length up to 1, raised through OnJoystickStart, then OnJoystickMove
// every frame while it is held, and OnJoystickEnd.
using UnityEngine;
using UnityEngine.EventSystems;

public class UIJoystick : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public delegate void JoystickDelegate(Vector2 value);
	public event JoystickDelegate OnJoystickStart;
	public event JoystickDelegate OnJoystickMove;
	public event JoystickDelegate OnJoystickEnd;

	public float radius = 100f;
	Vector2 origin;
	bool dragging;

	public Vector2 Value { get; private set; }

	Vector2 ValueAt(Vector2 position) { return Vector2.ClampMagnitude((position - origin) / radius, 1f); }

	public void OnBeginDrag(PointerEventData eventData)
	{
		dragging = true;
		origin = eventData.pressPosition;
		Value = ValueAt(eventData.position);
		if (OnJoystickStart != null) OnJoystickStart(Value);
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (dragging) Value = ValueAt(eventData.position);
	}

	void Update()
	{
		if (dragging && OnJoystickMove != null) OnJoystickMove(Value);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!dragging) return;
		dragging = false;
		Value = Vector2.zero;
		if (OnJoystickEnd != null) OnJoystickEnd(Value);
	}
}
