using System;
using System.IO;
using System.Reflection;
using UnityEngine;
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
