/// <summary>
/// Steering modes a player can pick; Boot defaults to Gamepad.
/// </summary>
public enum JetControlType
{
    Gamepad,
    Gyroscope,
    Joystick
}
