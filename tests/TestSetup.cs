using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in and the game's singletons are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new run for one test: an empty data folder for the save game and PlayerPrefs, and an engine
/// with nothing in it (NewRun). Dispose clears the engine and deletes the folder.
/// </summary>
sealed class DataFolder : IDisposable
{
    public readonly string m_Path = Path.Combine(Path.GetTempPath(), "GameTests" + Guid.NewGuid().ToString("N"));

    public DataFolder()
    {
        Directory.CreateDirectory(m_Path);
        Application.persistentDataPath = m_Path;
        NewRun();
    }

    /// <summary>
    /// The next run of the game on the same data: the engine emptied, and Steam free to start once
    /// more, as in a new process.
    /// </summary>
    public static void NewRun()
    {
        Engine.Reset();
        typeof(SteamManager).GetField("s_EverInialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    public string File(string a_Name)
    {
        return Path.Combine(m_Path, a_Name);
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(m_Path, true);
    }
}

/// <summary>
/// Records the names of the events sent to its own object.
/// </summary>
class Recorder : BaseAction
{
    public List<string> m_Received = new List<string>();

    public override void ReceiveEvent(string a_EventName, bool a_LocalEvent)
    {
        if (a_LocalEvent)
        {
            m_Received.Add(a_EventName);
        }
    }
}

/// <summary>
/// The host's scenes, keys and a co-op start for tests that play in a scene.
/// </summary>
static class Play
{
    /// <summary>
    /// Holds a_Keys for a_Seconds, then lets them go for a frame; zero seconds is a tap.
    /// </summary>
    public static void Hold(float a_Seconds, params KeyCode[] a_Keys)
    {
        Array.ForEach(a_Keys, k => Input.SetKey(k, true));
        Engine.Seconds(a_Seconds);
        Array.ForEach(a_Keys, k => Input.SetKey(k, false));
        Engine.Frame();
    }

    /// <summary>
    /// Presses a_Key for one frame, then lets as many frames pass as the host does after a key.
    /// </summary>
    public static void Press(KeyCode a_Key)
    {
        Input.SetKey(a_Key, true);
        Engine.Frame();
        Input.SetKey(a_Key, false);
        Engine.Frames(10);
    }

    /// <summary>
    /// The host's scenes registered and a_Scene loaded, one second after it woke.
    /// </summary>
    public static void Boot(string a_Scene)
    {
        Scenes.Register();
        SceneManager.LoadScene(a_Scene);
        Engine.Seconds(1f);
    }

    /// <summary>
    /// Runs a_Run and returns what it logged, a line each: the log type, a space, the message.
    /// </summary>
    public static List<string> Logged(Action a_Run)
    {
        List<string> log = new List<string>();
        Application.LogCallback record = (a_Condition, a_Stack, a_Type) => log.Add(a_Type + " " + a_Condition);
        Application.logMessageReceived += record;
        a_Run();
        Application.logMessageReceived -= record;
        return log;
    }

    /// <summary>
    /// A co-op game in the region scene a_Scene: Albert joins on the keyboard's left half (WASD,
    /// Space), Baxter on its right half (arrows, Return).
    /// </summary>
    public static void StartCoop(string a_Scene)
    {
        Boot(a_Scene);
        Hold(0f, KeyCode.Space);
        Hold(0f, KeyCode.Return);
    }
}
