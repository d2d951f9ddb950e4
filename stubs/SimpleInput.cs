// Stand-in for the SimpleInput asset: its joystick axes read the on-screen pad, SimplePad.Axis.
using UnityEngine;

/// <summary>
/// Answers the joystick axes from the on-screen pad; any other axis is zero.
/// </summary>
public static class SimpleInput
{
    public static float GetAxisRaw(string axisName)
    {
        switch (axisName)
        {
            case "Joystick_Horizontal":
                return SimplePad.Axis.x;
            case "Joystick_Vertical":
                return SimplePad.Axis.y;
            default:
                return 0;
        }
    }
}
