/// <summary>
/// Game modes that a component can be set to through its serialized mode field.
/// </summary>
public enum GameModes
{
    Survival,
    Pursuit,
    AirRings
}
