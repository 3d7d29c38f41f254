/*
 * Builds the camera controls as Input System actions: four axes, each read from a negative and a
 * positive key, and five buttons, each bound to one key or the right mouse button.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions, as Unity generates them from its input asset: the map
/// CameraMovement, whose 1D axes take a negative and a positive key.
/// </summary>
public class InputMaster
{
    /// <summary>
    /// Each InputMaster builds its own actions, and they read 0 until Enable is called on them.
    /// </summary>
    public CameraMovementActions CameraMovement = new CameraMovementActions();

    public class CameraMovementActions
    {
        /// <summary>
        /// Holding s reads -1, w reads 1 and both read 0, since the action sums its Negative and
        /// Positive bindings.
        /// </summary>
        public InputAction MoveVertical = Axis("MoveVertical", "<Keyboard>/s", "<Keyboard>/w");
        public InputAction MoveHorizontal = Axis("MoveHorizontal", "<Keyboard>/a", "<Keyboard>/d");
        public InputAction Zoom = Axis("Zoom", "<Keyboard>/q", "<Keyboard>/e");
        public InputAction Quality = Axis("Quality", "<Keyboard>/downArrow", "<Keyboard>/upArrow");
        public InputAction Menu = new InputAction("Menu", binding: "<Keyboard>/escape");
        public InputAction ToggleUI = new InputAction("ToggleUI", binding: "<Keyboard>/h");
        public InputAction Screenshot = new InputAction("Screenshot", binding: "<Keyboard>/p");
        public InputAction OIOIOI = new InputAction("OIOIOI", binding: "<Keyboard>/o");
        public InputAction Drag = new InputAction("Drag", binding: "<Mouse>/rightButton");

        private static InputAction Axis(string name, string negative, string positive)
        {
            InputAction action = new InputAction(name);
            // The part names Negative and Positive set each key's sign.
            action.AddCompositeBinding("1DAxis").With("Negative", negative).With("Positive", positive);
            return action;
        }
    }
}
