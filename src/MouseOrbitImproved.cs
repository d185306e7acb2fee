/*
 * Orbits the camera around a point on the player from input deltas passed to Orbit. The target is
 * looked up once, the first time the player-init event fires. The first Orbit call reads the start
 * angles and distance from the current transform. Vertical angle is clamped; distance stays fixed
 * after that.
 */
using System;
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbitImproved : MonoBehaviour
{
    public Transform target;
    private float x;
    private float y;
    public float xSpeed = 120f;
    public float ySpeed = 120f;
    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;
    public float distanceMin = 0.5f;
    public float distanceMax = 15f;
    private float distance = 5f;

    private void Start()
    {
		if(GameController.SharedController()) {
			GameController.SharedController().onInitPlayer += OnPlayerInit;
		}
    }

	private void OnPlayerInit()
	{
        // Unsubscribes first, so the target lookup runs once per subscription.
        GameController.SharedController().onInitPlayer -= OnPlayerInit;
        this.target = GameController.SharedController().player.transform.FindChild("AttackCheckCollider").FindChild("CameraCenter");
	}

    public void Orbit(float xValue, float yValue)
    {
        // Lazy start: angles and distance are taken from the camera as it stands, which requires
        // target to be set by then.
        if (this.x == 0f && this.y == 0f)
        {
            this.x = base.transform.eulerAngles.y;
            this.y = base.transform.eulerAngles.x;
            this.distance = Vector3.Distance(base.transform.position, this.target.position);
        }
        // Horizontal turn grows with distance: xValue 1, speed 120, distance 5 gives 1*120*5*0.02
        // = 12 degrees.
        this.x += xValue * this.xSpeed * this.distance * 0.02f;
        // Vertical turn is independent of distance: yValue 1 gives 120*0.02 = 2.4 degrees,
        // subtracted.
        this.y -= yValue * this.ySpeed * 0.02f;
        this.y = ClampAngle(this.y, this.yMinLimit, this.yMaxLimit);
        Quaternion rotation = Quaternion.Euler(this.y, this.x, 0f);
        Vector3 offset = new Vector3(0f, 0f, -this.distance);
        Vector3 position = rotation * offset + this.target.position;
        base.transform.rotation = rotation;
        base.transform.position = position;
    }

    /// <summary>
    /// Wraps once by 360 and then clamps: 370 becomes 10, and with limits -20..80 stays 10; 100
    /// stays 100 and clamps to 80.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
        {
            angle += 360f;
        }
        if (angle > 360f)
        {
            angle -= 360f;
        }
        return Mathf.Clamp(angle, min, max);
    }
}
