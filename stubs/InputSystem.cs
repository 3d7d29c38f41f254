// Stands in for Unity's Input System (UnityEngine.InputSystem): actions bound to controls by binding
// path, read from the controls the host holds in Input.held. Unity is not on these machines; only
// the members called are here.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public readonly string name;
        /// <summary>
        /// Each binding path with its part: null for a plain binding, else the composite's Negative or Positive.
        /// </summary>
        private readonly List<(string part, string path)> bindings = new List<(string, string)>();
        private bool enabled;

        public InputAction(string name = null, string binding = null)
        {
            this.name = name;
            if (binding != null)
                bindings.Add((null, binding));
        }

        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        public T ReadValue<T>() where T : struct => (T)(object)Value(Input.held);
        public bool IsPressed() => Value(Input.held) != 0;
        public bool WasPressedThisFrame() => IsPressed() && Value(Input.heldLastFrame) == 0;

        /// <summary>
        /// A held plain or Positive control counts 1, a Negative one -1; a disabled action reads 0.
        /// </summary>
        private float Value(HashSet<string> held) =>
            enabled ? bindings.Where(b => held.Contains(b.path)).Sum(b => b.part == "Negative" ? -1f : 1f) : 0;

        public struct CompositeSyntax
        {
            private readonly InputAction action;

            internal CompositeSyntax(InputAction action) => this.action = action;

            public CompositeSyntax With(string name, string binding)
            {
                action.bindings.Add((name, binding));
                return this;
            }
        }
    }
}
