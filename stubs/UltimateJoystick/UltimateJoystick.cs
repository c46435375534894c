// Stand-in for UltimateJoystick: an on-screen stick found by its name. Nothing reads a screen here:
// the host's "stick" command touches it (Touch) and lets it go (Release).
using System.Linq;
using UnityEngine;

public class UltimateJoystick : MonoBehaviour
{
    public string joystickName;
    bool touched;
    Vector2 axis;

    public void Touch(float x, float y)
    {
        touched = true;
        axis = new Vector2(x, y);
    }

    public void Release() => touched = false;

    /// <summary>The touched stick of that name, while its object is active.</summary>
    static UltimateJoystick Touched(string name) =>
        FindObjectsOfType<UltimateJoystick>().FirstOrDefault(j => j.joystickName == name && j.touched);

    public static bool GetJoystickState(string name) => Touched(name) != null;
    public static float GetHorizontalAxis(string name) => Touched(name)?.axis.x ?? 0;
    public static float GetVerticalAxis(string name) => Touched(name)?.axis.y ?? 0;
    public static float GetDistance(string name) => Touched(name)?.axis.magnitude ?? 0;
}
