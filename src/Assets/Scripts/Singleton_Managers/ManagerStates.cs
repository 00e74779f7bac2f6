/// <summary>
/// None, NotReady and Uncreated all equal 0, so they compare equal.
/// </summary>
public enum ManagerStates
{
    None = 0,
    NotReady = 0,
    Uncreated = 0,
    Initialization,
    Ready
}
