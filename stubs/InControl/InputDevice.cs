// Replacement for the InControl input library: written from the game's calls, not the original.
// InputDevice is one gamepad: the controls the scripts read, plus what the host needs to drive it.

using System;

namespace InControl
{
    /// <summary>
    /// A gamepad. The host makes one with InputDevice(name), attaches it with
    /// InputManager.AttachDevice and sets its controls with SetControl; the values take effect at
    /// the next InputManager.Update. InputDevice.Null stands for "no device": it has no controls,
    /// they read 0 and false, and it never changes.
    /// </summary>
    public class InputDevice
    {
        // What every control of InputDevice.Null returns: never committed, so always 0.
        static readonly InputControl inertControl = new InputControl();

        /// <summary>The device with no controls, used as InputManager.ActiveDevice when no device is active.</summary>
        public static readonly InputDevice Null = new InputDevice();

        // Indexed by (int)InputControlType; null for the Null device.
        readonly InputControl[] controls;

        /// <summary>Player slot the game's scripts record on the device (MenuScript, WinState).</summary>
        public int playerIndex;

        /// <summary>Menu slot the menu records on the device (MenuScript).</summary>
        public int menuID;

        // The stamp of the last SetControl that changed a value; -1 while none has.
        internal long lastChange = -1;

        /// <summary>Makes a gamepad with every InputControlType control, all at 0.</summary>
        public InputDevice(string name)
        {
            Name = name ?? "";
            Array types = Enum.GetValues(typeof(InputControlType));
            int count = 0;
            foreach (InputControlType type in types)
            {
                count = Math.Max(count, (int)type + 1);
            }
            controls = new InputControl[count];
            foreach (InputControlType type in types)
            {
                controls[(int)type] = new InputControl();
            }
        }

        InputDevice()
        {
            Name = "None";
            controls = null;
        }

        public string Name { get; private set; }

        public InputControl LeftStickX { get { return GetControl(InputControlType.LeftStickX); } }
        public InputControl LeftStickY { get { return GetControl(InputControlType.LeftStickY); } }
        public InputControl DPadUp { get { return GetControl(InputControlType.DPadUp); } }
        public InputControl DPadDown { get { return GetControl(InputControlType.DPadDown); } }
        public InputControl DPadLeft { get { return GetControl(InputControlType.DPadLeft); } }
        public InputControl DPadRight { get { return GetControl(InputControlType.DPadRight); } }
        public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
        public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }
        public InputControl Action3 { get { return GetControl(InputControlType.Action3); } }
        public InputControl Action4 { get { return GetControl(InputControlType.Action4); } }
        public InputControl LeftBumper { get { return GetControl(InputControlType.LeftBumper); } }
        public InputControl RightBumper { get { return GetControl(InputControlType.RightBumper); } }
        public InputControl RightTrigger { get { return GetControl(InputControlType.RightTrigger); } }
        public InputControl Command { get { return GetControl(InputControlType.Command); } }

        /// <summary>True when the device has that control (always for a gamepad, never for Null).</summary>
        public bool HasControl(InputControlType type)
        {
            int index = (int)type;
            return controls != null && index >= 0 && index < controls.Length && controls[index] != null;
        }

        /// <summary>
        /// The control of that type. A control the device lacks reads as a control that is always 0
        /// (never null), so reading any control of InputDevice.Null is safe.
        /// </summary>
        public InputControl GetControl(InputControlType type)
        {
            return HasControl(type) ? controls[(int)type] : inertControl;
        }

        /// <summary>
        /// Host API: sets the value a control will have from the next InputManager.Update on
        /// (buttons 0 or 1, sticks -1..1). Setting a control the device lacks (any control of
        /// InputDevice.Null) does nothing. NaN is refused.
        /// </summary>
        public void SetControl(InputControlType type, float value)
        {
            if (float.IsNaN(value))
            {
                throw new ArgumentException("A control value cannot be NaN.", "value");
            }
            if (!HasControl(type))
            {
                return;
            }
            controls[(int)type].SetPending(value, InputManager.NextStamp());
        }

        /// <summary>
        /// Commits the pending values of every control. Returns the stamp of the latest SetControl
        /// that changed a value, or -1 when nothing changed.
        /// </summary>
        internal long Commit()
        {
            long latest = -1;
            if (controls == null)
            {
                return latest;
            }
            foreach (InputControl control in controls)
            {
                if (control != null)
                {
                    latest = Math.Max(latest, control.Commit());
                }
            }
            lastChange = Math.Max(lastChange, latest);
            return latest;
        }
    }
}
