/// <summary>
/// UI widgets implementing this receive the game mode they belong to through Initialize.
/// </summary>
public interface IGameModeUIWidget
{
    void Initialize(AbstractComponentGameMode gameMode);
}
