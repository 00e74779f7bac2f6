/*
 * Wires every IGameModeUIWidget under this object to the base class's gameMode. After a game over
 * or an exit it returns to the "Hangar" scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SimpleGameUIController : AbstractGameUIController {
    private List<IGameModeUIWidget> widgets;

    public override void Initialize() {
        // The true argument includes widgets on inactive children, which many widgets become once
        // initialized.
        widgets = GetComponentsInChildren<IGameModeUIWidget>(true).ToList();
        // The null check comes after widget collection but before any widget is initialized, so no
        // widget is half-wired when it throws.
        if (gameMode == null) {
            throw new NullReferenceException("Set _gameMode instance before initialization.");
        }
        if (widgets != null) {
            foreach (var widget in widgets) {
                widget.Initialize(gameMode);
            }
        }
        gameMode.OnGameOver += OnGameOver;
        gameMode.OnGameExit += OnGameExit;
    }

    /// <summary>
    /// If the jet's CameraController reports ToFirst, ChangeCam is called and the return waits 1.5
    /// s instead of 1 s. The coroutine starts before ChangeCam runs, but its wait begins either
    /// way.
    /// </summary>
    private void OnGameOver() {
        if (this.gameMode.GetPlayerJetController().GetComponent<CameraController>().ToFirst == true) {
            StartCoroutine(EndGameCoroutine(1.5f));
            this.gameMode.GetPlayerJetController().GetComponent<CameraController>().ChangeCam();
        } else {
            StartCoroutine(EndGameCoroutine(1f));
        }
    }

    /// <summary>
    /// An exit leaves immediately, with none of the game-over delay.
    /// </summary>
    private void OnGameExit() {
        Managers.scenesManager.LoadSceneAsync("Hangar");
    }

    private IEnumerator EndGameCoroutine(float secs) {
        yield return new WaitForSeconds(secs);
        Managers.scenesManager.LoadSceneAsync("Hangar");
    }

    private void OnDestroy() {
        if (gameMode != null) {
            gameMode.OnGameOver -= OnGameOver;
            gameMode.OnGameExit -= OnGameExit;
        }
    }
}
