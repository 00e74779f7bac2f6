// Does Unity's part for the game and no more: registers the scenes, loads "Boot" (the object with
// BrabeVoGameApp), runs the frame loop at a fixed step and turns typed commands into a player's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace AirFighter.Example
{
    public class ExampleGame
    {
        public const float FrameStep = 1f / 30f;

        private readonly TextWriter output;

        public ExampleGame(TextWriter output)
        {
            this.output = output;
        }

        public bool Quit { get; private set; }

        public void Start()
        {
            Application.quitting += () => Quit = true;
            Scenes.Register();
            SceneManager.LoadNow("Boot");
        }

        public void Wait(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameStep));
            for (int i = 0; i < frames && !Quit; i++)
            {
                Engine.Step(FrameStep);
            }
        }

        // Runs one command; false once the program should end.
        public bool Execute(string line)
        {
            string[] args = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0)
            {
                return !Quit;
            }
            switch (args[0].ToLowerInvariant())
            {
                case "quit":
                    return false;
                case "wait" when args.Length == 2 && TryFloat(args[1], out float seconds):
                    Wait(seconds);
                    return !Quit;
                case "show":
                    Show();
                    return !Quit;
                case "click" when args.Length == 2:
                    With<Button>(args[1], b => b.interactable, b => b.onClick.Invoke());
                    break;
                case "press" when args.Length == 2:
                    With<EventTrigger>(args[1], t => true, t => t.OnPointerDown(new PointerEventData(null)));
                    break;
                case "release" when args.Length == 2:
                    With<EventTrigger>(args[1], t => true, t => t.OnPointerUp(new PointerEventData(null)));
                    break;
                case "slide" when args.Length == 3 && TryFloat(args[2], out float value):
                    With<Slider>(args[1], s => s.interactable, s => s.value = value);
                    break;
                case "axis" when args.Length == 3 && (args[1] == "Horizontal" || args[1] == "Vertical") && TryFloat(args[2], out float axis):
                    Input.SetAxis(args[1], axis);
                    break;
                case "accel" when args.Length == 4 && TryVector(args, out Vector3 accel):
                    Input.SetAcceleration(accel);
                    break;
                case "gyro" when args.Length == 4 && TryVector(args, out Vector3 euler):
                    Input.gyro.attitude = Quaternion.Euler(euler);
                    break;
                case "key" when args.Length == 2 && Enum.TryParse(args[1], true, out KeyCode key):
                    Input.PressKey(key);
                    break;
                default:
                    output.WriteLine("Unknown command: " + line.Trim());
                    return !Quit;
            }
            Engine.Step(FrameStep);
            return !Quit;
        }

        // The first active object with a T that has that name, or that path ending ("panel/closeButton").
        public static T Find<T>(string name) where T : Component
        {
            return ActiveObjects().Where(go => Matches(go, name)).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        private void With<T>(string name, Func<T, bool> usable, Action<T> act) where T : Component
        {
            T target = Find<T>(name);
            if (target == null)
            {
                output.WriteLine("No active " + typeof(T).Name + " named " + name);
            }
            else if (!usable(target))
            {
                output.WriteLine(typeof(T).Name + " " + name + " is not interactable");
            }
            else
            {
                act(target);
            }
        }

        private static bool Matches(GameObject go, string name)
        {
            if (go.name == name)
            {
                return true;
            }
            int slash = name.LastIndexOf('/');
            return slash > 0 && go.name == name.Substring(slash + 1) && go.transform.parent != null && Matches(go.transform.parent.gameObject, name.Substring(0, slash));
        }

        // Every active object, in hierarchy order.
        public static List<GameObject> ActiveObjects()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
            {
                Collect(root, result);
            }
            return result;
        }

        private static void Collect(Transform t, List<GameObject> result)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            result.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), result);
            }
        }

        // The screen: every active Text with its object name and text, every active Button and whether it is interactable.
        public void Show()
        {
            List<GameObject> objects = ActiveObjects();
            foreach (GameObject go in objects)
            {
                string name = objects.Count(o => o.name == go.name) > 1 && go.transform.parent != null ? go.transform.parent.name + "/" + go.name : go.name;
                Text text = go.GetComponent<Text>();
                if (text != null && text.enabled)
                {
                    output.WriteLine("Text " + name + ": " + text.text);
                }
                Button button = go.GetComponent<Button>();
                if (button != null && button.enabled)
                {
                    output.WriteLine("Button " + name + (button.interactable ? "" : " (not interactable)"));
                }
            }
        }

        private static bool TryFloat(string s, out float value)
        {
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static bool TryVector(string[] args, out Vector3 v)
        {
            bool ok = TryFloat(args[1], out float x) & TryFloat(args[2], out float y) & TryFloat(args[3], out float z);
            v = new Vector3(x, y, z);
            return ok;
        }
    }
}
