// Job 7 through the host's own ship scene: the quit and restart actions a menu's items would send to.
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ApplicationTests
{
    /// <summary>
    /// Quitting from a game saves it and asks the engine to quit. The restart that resets the
    /// settings clears them and the save, starts the program beside the data folder (here a script
    /// that leaves a mark) and quits.
    /// </summary>
    [Fact, System.Runtime.Versioning.UnsupportedOSPlatform("windows")]
    public void QuitSavesAndQuitsAndRestartClearsSettingsAndSaveThenStartsTheProgram()
    {
        string dataPath = Application.dataPath;
        using (DataFolder data = new DataFolder())
        {
            try
            {
                Play.Boot("Ship");
                GameObject menu = new GameObject("Menu");
                menu.SetActive(false);
                menu.AddComponent<QuitAction>().m_OnEvent = "Quit";
                RestartApplicationAction restart = menu.AddComponent<RestartApplicationAction>();
                restart.m_OnEvent = "Restart";
                Assets.Set(restart, "m_ResetConfiguration", true);
                menu.SetActive(true);
                Engine.Frames(2);

                File.Delete(data.File("SavedGame.39d"));
                Events.Send(menu, "Quit", menu);
                Assert.True(Engine.QuitRequested);
                Assert.True(File.Exists(data.File("SavedGame.39d")));

                Engine.QuitRequested = false;
                Configuration.Instance.SoundEnabled = false;
                File.WriteAllText(data.File("Game.exe"), "#!/bin/sh\ntouch \"$(dirname \"$0\")/started\"\n");
                File.SetUnixFileMode(data.File("Game.exe"), UnixFileMode.UserRead | UnixFileMode.UserExecute);
                Application.dataPath = data.File("Game_Data");
                Events.Send(menu, "Restart", menu);
                Assert.True(Engine.QuitRequested);
                Assert.True(Configuration.Instance.SoundEnabled);
                Assert.False(File.Exists(data.File("SavedGame.39d")));
                Stopwatch wait = Stopwatch.StartNew();
                while (!File.Exists(data.File("started")) && wait.Elapsed.TotalSeconds < 10)
                {
                    System.Threading.Thread.Sleep(20);
                }
                Assert.True(File.Exists(data.File("started")));
            }
            finally
            {
                Application.dataPath = dataPath;
            }
        }
    }
}
