using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, with empty PlayerPrefs and the printed lines captured, and
/// destroys the scene afterwards.
/// </summary>
public abstract class GameTest : IDisposable {
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected GameTest() {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
    }

    public void Dispose() {
        Engine.Reset();
        Console.SetOut(console);
    }

    protected string Printed { get { return output.ToString(); } }

    /// <summary>Builds the main scene and runs its first frame, which loads the level.</summary>
    protected void Start(Level level = Level.None) {
        PlayerPrefs.SetInt("cLevel", (int)level);
        Scenes.Start();
        Engine.Step();
    }

    protected static void Run(params string[] commands) {
        foreach (string command in commands) {
            Host.Run(command);
        }
    }

    protected static GameUIController UI { get { return GameController.Instance.gameUI; } }

    protected static T Field<T>(object target, string name) {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    /// <summary>The arrows the player must repeat, as key names.</summary>
    protected static List<string> Targets() {
        return Field<List<Command>>(GameController.Instance, "targetCommand").Select(c => c.GetType().Name.Replace("Command", "").ToLower()).ToList();
    }

    /// <summary>Plays from the menu until the first wave is shown.</summary>
    protected static void StartRun() {
        Run("click playBtn", "wait 7");
    }

    protected static void PlayWave() {
        foreach (string arrow in Targets()) {
            Run("key " + arrow, "wait 0.3");
        }
    }

    protected static void Die() {
        Run("key " + new[] { "left", "right", "up", "down" }.First(k => k != Targets()[0]));
    }

    protected int Count(string line) {
        return Regex.Matches(Printed, Regex.Escape(line)).Count;
    }

    /// <summary>The bodies of the pieces that the named object's Slice cut.</summary>
    protected static List<Rigidbody2D> Pieces(string name) {
        return Field<List<Rigidbody2D>>(Host.Find(name).GetComponent<Slice>(), "rigidParts");
    }

    protected static int Pref(string key) {
        return PlayerPrefs.GetInt(key);
    }
}
