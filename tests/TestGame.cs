// Starts the example's game for a test: a fresh world, empty PlayerPrefs in a file of the test's own,
// Debug.Log captured instead of printed.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AirFighter.Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AirFighter.Tests
{
    public sealed class TestGame
    {
        public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "airfighter-tests-prefs.json");

        public readonly List<string> Log = new List<string>();
        public readonly StringWriter Output = new StringWriter();
        public readonly ExampleGame Game;

        private TestGame(bool freshPrefs)
        {
            Engine.Reset();
            Random.InitState(7);
            Application.logToConsole = false;
            Application.logMessageReceived += (message, stack, type) => Log.Add(type == LogType.Log ? message : type + ": " + message);
            PlayerPrefs.FilePath = PrefsFile;
            if (freshPrefs)
            {
                PlayerPrefs.DeleteAll();
            }
            Game = new ExampleGame(Output);
            Game.Start();
            Game.Wait(3f);
        }

        // A first launch: boots to the Hangar with empty PlayerPrefs.
        public static TestGame Start()
        {
            return new TestGame(true);
        }

        // A restart of the program that keeps the PlayerPrefs file.
        public static TestGame Restart()
        {
            return new TestGame(false);
        }

        public void Run(params string[] commands)
        {
            foreach (string c in commands)
            {
                Game.Execute(c);
            }
        }

        public string Screen()
        {
            Output.GetStringBuilder().Clear();
            Game.Show();
            return Output.ToString();
        }

        public static T Find<T>(string name) where T : Component
        {
            return ExampleGame.Find<T>(name);
        }

        public static string Text(string name)
        {
            return ExampleGame.Find<UnityEngine.UI.Text>(name)?.text;
        }

        public static bool Active(string name)
        {
            return ExampleGame.Find<Transform>(name) != null;
        }

        public void Wait(float seconds)
        {
            Game.Wait(seconds);
        }

        // From the Hangar's main menu into a game of that mode, up to the end of the countdown.
        public void Play(string modeButton)
        {
            Run("click playButton", "click startGameButton", "click " + modeButton);
            Wait(4.5f);
        }

        public bool Logged(string message)
        {
            return Log.Any(l => l.Contains(message));
        }
    }
}
