/*
 * Zooms the camera with a two-finger pinch, using the change in finger distance since the previous
 * frame. Fingers moving together give a positive difference, which zooms out. An orthographic
 * camera is limited below only; a perspective one is clamped to both limits.
 */
using UnityEngine;

public class PinchZoom : MonoBehaviour
{
    public float minFieldOfView;
    public float maxFieldOfView;
    public float perspectiveZoomSpeed = 0.5f;
    public float orthoZoomSpeed = 0.5f;

    private void Update()
    {
        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);
            // Previous positions are rebuilt from this frame's deltas, so no state is kept between
            // frames.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
            // Example: fingers 200 apart last frame and 180 now give 20; at speed 0.5 the field of
            // view widens by 10.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
            if (base.GetComponent<Camera>().orthographic)
            {
                base.GetComponent<Camera>().orthographicSize += deltaMagnitudeDiff * this.orthoZoomSpeed;
                // Only a lower bound applies here, and it reuses minFieldOfView as the minimum
                // size; maxFieldOfView is not applied.
                base.GetComponent<Camera>().orthographicSize = Mathf.Max(base.GetComponent<Camera>().orthographicSize, this.minFieldOfView);
            }
            else
            {
                base.GetComponent<Camera>().fieldOfView += deltaMagnitudeDiff * this.perspectiveZoomSpeed;
                base.GetComponent<Camera>().fieldOfView = Mathf.Clamp(base.GetComponent<Camera>().fieldOfView, this.minFieldOfView, this.maxFieldOfView);
            }
        }
    }
}
