/*
 * Feeds the on-screen TouchJoystick into the shared VirtualInput store. Each physics step copies
 * the joystick's axis into the Horizontal and Vertical axes. Enabling or disabling the component
 * zeroes both axes and releases all seven buttons it handles, so no held input outlives the
 * control.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickAndButtonController : MonoBehaviour
{
    public TouchJoystick joystick;
    public Button fireButton;
    public Button fireButton2;
    public Button jumpButton;
    public Button gasButton;
    public Button breakButton;
    public Button steerLeft;
    public Button steerRight;

	// Use this for initialization
	void Start ()
    {
	}
	
    /// <summary>
    /// Reads Axis rather than RawAxis, so the joystick's chosen force curve is already applied. The
    /// x value goes to Horizontal and y to Vertical.
    /// </summary>
    void FixedUpdate()
    {
        VirtualInput.SetAxis( VirtualInput.Axis.Horizontal, joystick.Axis.x );
        VirtualInput.SetAxis( VirtualInput.Axis.Vertical, joystick.Axis.y );
    }

    void OnEnable()
    {
        ResetAll();
    }

    void OnDisable()
    {
        ResetAll();
    }

    void ResetAll()
    {
        VirtualInput.SetAxis( VirtualInput.Axis.Horizontal, 0.0f );
        VirtualInput.SetAxis( VirtualInput.Axis.Vertical, 0.0f );

        VirtualInput.SetButton( VirtualInput.Button.Fire, false );
        VirtualInput.SetButton( VirtualInput.Button.FireAlt, false );
        VirtualInput.SetButton( VirtualInput.Button.Jump, false );
        VirtualInput.SetButton( VirtualInput.Button.Gas, false );
        VirtualInput.SetButton( VirtualInput.Button.Break, false );
        VirtualInput.SetButton( VirtualInput.Button.SteerLeft, false );
        VirtualInput.SetButton( VirtualInput.Button.SteerRight, false );
    }

}
