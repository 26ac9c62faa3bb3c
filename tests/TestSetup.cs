using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new run for one test: an empty data folder for the save game and PlayerPrefs, and an engine
/// with nothing in it. Dispose clears the engine and deletes the folder.
/// </summary>
sealed class DataFolder : IDisposable
{
    public readonly string m_Path = Path.Combine(Path.GetTempPath(), "GameTests" + Guid.NewGuid().ToString("N"));

    public DataFolder()
    {
        Directory.CreateDirectory(m_Path);
        Application.persistentDataPath = m_Path;
        Engine.Reset();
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
