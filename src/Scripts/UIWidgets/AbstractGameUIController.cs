/*
 * Base for game UI controllers: SetGameModeInstance stores the game mode for subclasses and throws
 * on null, and subclasses supply Initialize.
 */
using UnityEngine;

public abstract class AbstractGameUIController : MonoBehaviour
{
    protected AbstractComponentGameMode gameMode;

    public abstract void Initialize();

    public void SetGameModeInstance(AbstractComponentGameMode gameMode)
    {
        if(gameMode == null)
        {
            throw new System.NullReferenceException("gameMode can't be null");
        }
        this.gameMode = gameMode;
    }
}
