using UnityEngine;

public class PinchZoom : MonoBehaviour
{
    public float minFieldOfView;
    public float maxFieldOfView;
    public float perspectiveZoomSpeed;
    public float orthoZoomSpeed;

    public PinchZoom()
    {
        this.perspectiveZoomSpeed = 0.5f;
        this.orthoZoomSpeed = 0.5f;
    }

    /// <summary>
    /// Two-finger pinch only. The zoom amount is the change in finger separation since the last
    /// frame.
    /// </summary>
    private void Update()
    {
        if (Input.touchCount == 2)
        {
            Touch touch = Input.GetTouch(0);
            Touch touch2 = Input.GetTouch(1);
            // Subtracting deltaPosition gives each touch's position in the previous frame.
            Vector2 vector = touch.position - touch.deltaPosition;
            Vector2 vector2 = touch2.position - touch2.deltaPosition;
            float magnitude = (vector - vector2).magnitude;
            float num2 = (touch.position - touch2.position).magnitude;
            // The value is positive when the fingers move closer, which widens the view (zoom
            // out), and negative when they spread apart.
            float num3 = magnitude - num2;
            if (base.GetComponent<Camera>().orthographic)
            {
                base.GetComponent<Camera>().orthographicSize += num3 * this.orthoZoomSpeed;
                // The orthographic size has only a lower bound. maxFieldOfView is not applied
                // here.
                base.GetComponent<Camera>().orthographicSize = Mathf.Max(base.GetComponent<Camera>().orthographicSize, this.minFieldOfView);
            }
            else
            {
                base.GetComponent<Camera>().fieldOfView += num3 * this.perspectiveZoomSpeed;
                base.GetComponent<Camera>().fieldOfView = Mathf.Clamp(base.GetComponent<Camera>().fieldOfView, this.minFieldOfView, this.maxFieldOfView);
            }
        }
    }
}
