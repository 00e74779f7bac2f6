/*
 * Subclasses implement Initialize with a callback; GetCurrentState reports the protected
 * _currentState field.
 */
using System;
using UnityEngine;

public abstract class AbstractComponentManager : MonoBehaviour, IManager {
    protected ManagerStates _currentState;

    public abstract void Initialize(Action callback);

    public ManagerStates GetCurrentState() {
        return this._currentState;
    }
}
