// The console host: does Unity's part for the game on the stand-in engine. It builds the scenes
// (Scenes), runs the frames at a fixed step and turns the commands read from standard input into
// clicks, keys, swipes and contacts; after each command it prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
    private static readonly Dictionary<string, Vector2> directions = new Dictionary<string, Vector2> {
        { "left", new Vector2(-1f, 0f) }, { "right", new Vector2(1f, 0f) }, { "up", new Vector2(0f, 1f) }, { "down", new Vector2(0f, -1f) }
    };

    public static void Main() {
        Scenes.Start();
        PrintScreen();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
            Run(line);
            PrintScreen();
        }
        Engine.Reset();
    }

    /// <summary>
    /// Carries out one command; each that acts ends with a frame, so that what it started shows.
    /// </summary>
    public static void Run(string line) {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        string arg = words.Length > 1 ? words[1] : "";
        GameObject a = Find(arg);
        GameObject b = words.Length > 2 ? Find(words[2]) : null;
        if (command == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
            Engine.Run(seconds);
        } else if ((command == "key" || command == "swipe") && directions.ContainsKey(arg)) {
            if (command == "key") {
                Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), char.ToUpper(arg[0]) + arg.Substring(1) + "Arrow"));
                Engine.Step();
            } else {
                Swipe(directions[arg]);
            }
        } else if (command == "click" && a != null && a.GetComponent<Button>() != null) {
            a.GetComponent<Button>().onClick.Invoke();
            Engine.Step();
        } else if ((command == "contact" || command == "leave") && a != null && b != null) {
            foreach (MonoBehaviour behaviour in a.GetComponents<MonoBehaviour>()) {
                if (command == "contact") {
                    Engine.Message(behaviour, "OnTriggerEnter2D", b.GetComponent<Collider2D>());
                    Engine.Message(behaviour, "OnCollisionEnter2D", new Collision2D { gameObject = b });
                } else {
                    Engine.Message(behaviour, "OnTriggerExit2D", b.GetComponent<Collider2D>());
                }
            }
            Engine.Step();
        } else {
            Console.WriteLine("Unknown command or name: " + line);
        }
    }

    /// <summary>
    /// A touch that begins, moves that way over a few frames and ends. The location grid is
    /// dragged along, as its ScrollRect would, and gets the touch down and up.
    /// </summary>
    private static void Swipe(Vector2 direction) {
        HorizontalGridSnap grid = Active().Select(go => go.GetComponent<HorizontalGridSnap>()).FirstOrDefault(g => g != null);
        if (grid != null) {
            grid.OnTouchDown();
        }
        var position = new Vector2(360f, 640f);
        Touch(position, Vector2.zero, TouchPhase.Began);
        for (int i = 0; i < 4; i++) {
            var delta = new Vector2(direction.x * 40f, direction.y * 40f);
            position = position + delta;
            if (grid != null) {
                grid.transform.localPosition = grid.transform.localPosition + new Vector3(delta.x, 0f);
            }
            Touch(position, delta, TouchPhase.Moved);
        }
        Touch(position, Vector2.zero, TouchPhase.Ended);
        Input.touches.Clear();
        if (grid != null) {
            grid.OnTouchUp();
        }
    }

    private static void Touch(Vector2 position, Vector2 delta, TouchPhase phase) {
        Input.touches.Clear();
        Input.touches.Add(new Touch { position = position, deltaPosition = delta, phase = phase });
        Engine.Step();
    }

    /// <summary>
    /// The active objects in the order of the hierarchy.
    /// </summary>
    public static IEnumerable<GameObject> Active() {
        return Engine.Roots.SelectMany(Active);
    }

    private static IEnumerable<GameObject> Active(GameObject go) {
        if (!go.activeInHierarchy) {
            return Enumerable.Empty<GameObject>();
        }
        return new[] { go }.Concat(Enumerable.Range(0, go.transform.childCount).SelectMany(i => Active(go.transform.GetChild(i).gameObject)));
    }

    public static GameObject Find(string name) {
        return Active().FirstOrDefault(go => go.name == name);
    }

    /// <summary>
    /// Prints the open windows, the active labels (a button's label under the button's name) and
    /// the icons.
    /// </summary>
    private static void PrintScreen() {
        Console.WriteLine("-- screen --");
        foreach (GameObject go in Active()) {
            Transform parent = go.transform.parent;
            string name = parent != null && parent.GetComponent<Button>() != null ? parent.name + "/" + go.name : go.name;
            if (go.GetComponent<UIView>() != null) {
                Console.WriteLine("  [" + go.name + "]");
            }
            if (go.GetComponent<Text>() != null) {
                Console.WriteLine("  " + name + ": " + go.GetComponent<Text>().text);
            }
            if (go.GetComponent<Image>() != null) {
                Console.WriteLine("  " + name + ": " + go.GetComponent<Image>().sprite.name);
            }
        }
    }
}
