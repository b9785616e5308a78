// Replacement for the InControl input library: written from the game's calls, not the original.
// InputControl is one control of a device (a button, trigger or stick axis) as the scripts read it.

namespace InControl
{
    /// <summary>
    /// One control of an InputDevice. Its value changes only when InputManager.Update commits the
    /// value the host set with InputDevice.SetControl, so WasReleased compares this frame's value
    /// with the last frame's. Any nonzero value counts as pressed (sticks too).
    /// </summary>
    public class InputControl
    {
        float pending;
        long pendingStamp;
        float current;
        float previous;

        internal InputControl()
        {
        }

        /// <summary>The value committed for this frame (buttons 0 or 1, sticks -1..1, triggers 0..1).</summary>
        public float Value
        {
            get { return current; }
        }

        /// <summary>True while the value is nonzero.</summary>
        public bool IsPressed
        {
            get { return current != 0f; }
        }

        /// <summary>True on the frame the control was let go: not pressed now, pressed the frame before.</summary>
        public bool WasReleased
        {
            get { return current == 0f && previous != 0f; }
        }

        public static implicit operator bool(InputControl control)
        {
            return !(control is null) && control.IsPressed;
        }

        public static implicit operator float(InputControl control)
        {
            return control is null ? 0f : control.Value;
        }

        internal void SetPending(float value, long stamp)
        {
            pending = value;
            pendingStamp = stamp;
        }

        /// <summary>
        /// Moves to the next frame: the current value becomes the previous one and the pending value
        /// becomes current. Returns the stamp of the SetControl that made the change, or -1 when the
        /// value did not change.
        /// </summary>
        internal long Commit()
        {
            previous = current;
            current = pending;
            return current != previous ? pendingStamp : -1;
        }
    }
}
