/*
 * Shared test setup and assertions. Start builds an isolated game: a new temporary data directory,
 * online mode, a reset engine, a fixed random seed so spawns repeat, and a save that the test can
 * prepare before the host starts. The other helpers send commands to Host or search the text that
 * Host.Screen renders. Parallel test runs are turned off because all of this is process-wide
 * state.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host builds it, on a save that a test prepares.</summary>
public static class Play
{
    public static void Start(Action<PlayerSave> prepare = null, bool tutorialDone = true)
    {
        // A new GUID directory per Start keeps saves and prefs of earlier tests from leaking in.
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "zombie-test-" + Guid.NewGuid()));
        Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        PlayerSave.Ins = PlayerSave.Load();
        // Marking firstTimePlay keeps the tutorial out of the way unless a test asks for it.
        if (tutorialDone)
            PlayerPrefs.SetInt("firstTimePlay", 1);
        prepare?.Invoke(PlayerSave.Ins);
        // The prepared save is written before Host.Start, so the game reads the test's values.
        PlayerSave.Ins.Save();
        // A static field keeps its value across tests in one process, so it is set back to true
        // before every start.
        typeof(WorldMapScene).GetField("processDailyLogin", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        Host.Start();
    }

    public static void Run(string command) => Host.Run(command);

    public static void Tap(string name) => Host.Run("click " + name);

    /// <summary>
    /// The appended newline makes the match end the line, so "Gold \"100\"" does not match a line
    /// reading "Gold \"1000\"".
    /// </summary>
    public static void Shows(string line) => Assert.Contains(line + Environment.NewLine, Host.Screen());

    /// <summary>
    /// The check is a plain substring search anywhere on the screen, so short path fragments are
    /// enough.
    /// </summary>
    public static void DoesNotShow(string text) => Assert.DoesNotContain(text, Host.Screen());

    public static string Text(string path) => Host.Find(path).GetComponent<UnityEngine.UI.Text>().text;

    public static void Fire(Constants.ZCEvent zcEvent, object data = null) => EventManager.fire(zcEvent.ToString(), data);
}
