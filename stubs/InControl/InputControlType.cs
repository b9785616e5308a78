// Replacement for the InControl input library: written from the game's calls, not the original.
// InputControlType names the gamepad controls the game's scripts read (and the host drives).

namespace InControl
{
    /// <summary>The controls of a gamepad. A device made with InputDevice(string) has every one of them.</summary>
    public enum InputControlType
    {
        LeftStickX,
        LeftStickY,
        DPadUp,
        DPadDown,
        DPadLeft,
        DPadRight,
        Action1,
        Action2,
        Action3,
        Action4,
        LeftBumper,
        RightBumper,
        RightTrigger,
        Command
    }
}
