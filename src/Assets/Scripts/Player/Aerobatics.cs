/// <summary>
/// Aerobatic manoeuvre kinds: a barrel roll or a loop.
/// </summary>
public enum Aerobatics
{
    BarrelRoll,
    Loop
}
