/*
 * Manager contract: initialize with a completion callback and report the current state.
 */
using System;

public interface IManager
{
    void Initialize(Action callback);

    ManagerStates GetCurrentState();
}
