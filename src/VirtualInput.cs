/*
 * Holds cross-platform input in one shared instance that is created on first use. Writers such as
 * touch controls call SetAxis and SetButton, and readers call GetAxis, GetButton or GetRotation.
 * All of them share the same float and bool arrays, indexed by enum value. A value stays until
 * something overwrites it.
 */
using UnityEngine;

/////////////////////////////////////////////////////
/// Virtual input class for cross-platform support
/////////////////////////////////////////////////////
public class VirtualInput
{
    private static VirtualInput _instance;

    private float[] axisData;
    private bool[] buttonData;

    public enum Axis{Vertical, Horizontal, LookVertical, LookHorizontal}
    public enum Button{None, Jump, Fire, FireAlt, Gas, Break, SteerLeft, SteerRight, Run}

    private int axisCount;
    private int buttonCount;

    private VirtualInput()
    {
        // The array sizes come from the enum member counts. Because neither enum sets explicit
        // values, casting any declared Axis or Button to int gives a valid index.
        axisCount = System.Enum.GetValues(typeof(Axis)).Length;
        axisData = new float[axisCount];
        for(int i = 0; i < axisCount; i++)
          axisData[i] = 0.0f;
            
        buttonCount = System.Enum.GetValues(typeof(Button)).Length;
        buttonData = new bool[buttonCount];
        for(int i = 0; i < buttonCount; i++)
          buttonData[i] = false;
    }

    private static VirtualInput instance {
        get {
            if (_instance == null) {
                _instance = new VirtualInput();
            }
            return _instance;
        }
    }

    public static float GetRotation(Axis horizontal, Axis vertical)
    {
        float x = instance.axisData[(int)horizontal];
        float y = instance.axisData[(int)vertical];

        // The angle is measured from the vertical axis toward the horizontal one: x=1, y=0 gives
        // Pi/2 and x=0, y=-1 gives Pi. A centred stick returns 0.
        return (x == 0 && y == 0) ? 0 : Mathf.Atan2(x, y);
    }

    public static float GetAxis(Axis axis)
    {
        return instance.axisData[(int)axis];
    }

    public static Vector2 GetAxis(Axis horizontal, Axis vertical)
    {
        return new Vector2(instance.axisData[(int)horizontal], instance.axisData[(int)vertical]);
    }

    /// <summary>
    /// Writes into the caller's existing vector in place instead of returning a new Vector2.
    /// </summary>
    public static void UpdateAxis(ref Vector2 axis, Axis horizontal, Axis vertical)
    {
        axis.Set(instance.axisData[(int)horizontal], instance.axisData[(int)vertical]);
    }

    public static void SetAxis(Axis axis, float value)
    {
        instance.axisData[(int)axis] = value;
    }

    public static bool GetButton(Button button)
    {
        return instance.buttonData[(int)button];
    }

    public static void SetButton(Button button, bool value)
    {
        instance.buttonData[(int)button] = value;
    }
}
