/// <summary>
/// Languages the localization manager can load, each paired with a JSON file.
/// </summary>
public enum AvailableLocalizations
{
    ENG,
    RUS
}
