/*
 * Holds the FPS-mode flag that MoveCamera reads each fixed tick; Toggle flips it.
 */
using UnityEngine;

public class ToggleMode : MonoBehaviour
{
    public bool FPSModeOn;

    public void Toggle()
    {
        FPSModeOn = !FPSModeOn;
    }
}
