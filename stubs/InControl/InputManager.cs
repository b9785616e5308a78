// Replacement for the InControl input library: written from the game's calls, not the original.
// InputManager keeps the attached devices and the active one, and raises the device events.

using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    /// <summary>
    /// The attached gamepads. The host attaches and detaches devices and calls Update once a frame,
    /// before the scripts run. The active device is the one whose controls changed last; it is never
    /// null (InputDevice.Null when none is active).
    /// </summary>
    public static class InputManager
    {
        static readonly List<InputDevice> devices = new List<InputDevice>();
        static InputDevice activeDevice = InputDevice.Null;
        static long lastStamp;

        /// <summary>Raised by AttachDevice with the device attached.</summary>
        public static event Action<InputDevice> OnDeviceAttached;

        /// <summary>Raised by DetachDevice with the device detached.</summary>
        public static event Action<InputDevice> OnDeviceDetached;

        /// <summary>Raised with the new active device (also when the active one is detached).</summary>
        public static event Action<InputDevice> OnActiveDeviceChanged;

        /// <summary>The device whose controls changed last; InputDevice.Null when none. Never null.</summary>
        public static InputDevice ActiveDevice
        {
            get { return activeDevice; }
        }

        /// <summary>
        /// Host API: attaches a device and raises OnDeviceAttached. Attaching a device that is
        /// already attached does nothing. InputDevice.Null cannot be attached.
        /// </summary>
        public static void AttachDevice(InputDevice device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            if (device == InputDevice.Null)
            {
                throw new ArgumentException("InputDevice.Null cannot be attached.", "device");
            }
            if (devices.Contains(device))
            {
                return;
            }
            devices.Add(device);
            Raise(OnDeviceAttached, device, "OnDeviceAttached");
        }

        /// <summary>
        /// Host API: detaches a device and raises OnDeviceDetached. If it was the active device,
        /// ActiveDevice becomes the attached device whose controls changed last, or InputDevice.Null
        /// when none has (already during OnDeviceDetached), and then OnActiveDeviceChanged is raised
        /// with it. A device that is not attached is ignored. The device keeps its last values.
        /// </summary>
        public static void DetachDevice(InputDevice device)
        {
            if (device == null || !devices.Remove(device))
            {
                return;
            }
            bool wasActive = activeDevice == device;
            if (wasActive)
            {
                activeDevice = InputDevice.Null;
                foreach (InputDevice other in devices)
                {
                    if (other.lastChange > activeDevice.lastChange)
                    {
                        activeDevice = other;
                    }
                }
            }
            Raise(OnDeviceDetached, device, "OnDeviceDetached");
            if (wasActive)
            {
                Raise(OnActiveDeviceChanged, activeDevice, "OnActiveDeviceChanged");
            }
        }

        /// <summary>
        /// Host API, once a frame: commits every attached device's pending values (so WasReleased
        /// compares this frame with the last), then makes the device whose controls changed
        /// the active one; if several changed, the one whose SetControl came last wins.
        /// OnActiveDeviceChanged is raised when the active device is a different one.
        /// </summary>
        public static void Update()
        {
            InputDevice changed = null;
            long changedStamp = -1;
            foreach (InputDevice device in devices.ToArray())
            {
                long stamp = device.Commit();
                if (stamp > changedStamp)
                {
                    changedStamp = stamp;
                    changed = device;
                }
            }
            if (changed != null && changed != activeDevice)
            {
                activeDevice = changed;
                Raise(OnActiveDeviceChanged, changed, "OnActiveDeviceChanged");
            }
        }

        /// <summary>Host API (for tests): forgets every device, the active device and all event handlers.</summary>
        public static void Reset()
        {
            devices.Clear();
            activeDevice = InputDevice.Null;
            OnDeviceAttached = null;
            OnDeviceDetached = null;
            OnActiveDeviceChanged = null;
        }

        // Orders SetControl calls across devices, so Update can tell which change came last.
        internal static long NextStamp()
        {
            return ++lastStamp;
        }

        // Calls each handler on its own: one that throws (say, a script of a scene that was
        // unloaded) is logged and the others still run.
        static void Raise(Action<InputDevice> handlers, InputDevice device, string eventName)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Delegate handler in handlers.GetInvocationList())
            {
                try
                {
                    ((Action<InputDevice>)handler)(device);
                }
                catch (Exception e)
                {
                    string where = handler.Method.DeclaringType == null
                        ? handler.Method.Name
                        : handler.Method.DeclaringType.Name + "." + handler.Method.Name;
                    Debug.LogError("InputManager." + eventName + " handler " + where + " threw: " + e);
                }
            }
        }
    }
}
