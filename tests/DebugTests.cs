// Job 21: the debug keys and the automated playthrough, behind the command-line flags the game
// reads from the process's own arguments.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DebugTests
{
    /// <summary>
    /// Runs a_Run as if the process had been started with the one argument a_Flag; the game reads
    /// it through Environment.GetCommandLineArgs, whose list is swapped in and restored after.
    /// </summary>
    static void WithFlag(string a_Flag, Action a_Run)
    {
        FieldInfo set = typeof(Environment).GetField("s_commandLineArgs", BindingFlags.NonPublic | BindingFlags.Static);
        string[] args = Environment.GetCommandLineArgs();
        set.SetValue(null, new[] { args[0], a_Flag });
        try
        {
            a_Run();
        }
        finally
        {
            set.SetValue(null, args);
        }
    }

    /// <summary>
    /// The Ship region with a micro loader and the debug menu's scene; two players join, and
    /// Albert carries the debug menu behaviour.
    /// </summary>
    static Character Ship()
    {
        Scenes.Register();
        SceneManager.Register("DebugMenu", () => new GameObject("DebugMenu").AddComponent<Micro>());
        SceneManager.LoadScene("Ship");
        Engine.Seconds(1f);
        new GameObject("MicroLoader").AddComponent<MicroLoader>();
        Character albert = Level.Instance.GetCharacter(Identity.Albert);
        albert.AddBehaviour<DebugMenuBehaviour>();
        Play.Press(KeyCode.Space);
        Play.Press(KeyCode.Return);
        return albert;
    }

    [Fact]
    public void WithTheDebugMenuFlagItsKeysSwapLanguageSaveLoadAndOpenTheMenu()
    {
        using (DataFolder data = new DataFolder())
        {
            WithFlag("-debugmenu", () =>
            {
                Character albert = Ship();
                Play.Press(KeyCode.End);
                Assert.Equal("KeyboardRight", albert.Controller.name);
                Play.Press(KeyCode.PageDown);
                // With one language the next is English again, now kept as the player's choice.
                Assert.Equal("en", Configuration.Instance.LanguageCode);
                File.Delete(data.File("SavedGame.39d"));
                Play.Press(KeyCode.F5);
                Assert.True(File.Exists(data.File("SavedGame.39d")));

                Play.Press(KeyCode.Home);
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<Micro>());
                Assert.False(albert.HasBehaviour(typeof(DebugMenuBehaviour).Name));
                // Albert's back key (Backspace, after the swap) closes it; his behaviours return.
                Play.Press(KeyCode.Backspace);
                Assert.Null(UnityEngine.Object.FindObjectOfType<Micro>());
                Assert.True(albert.HasBehaviour(typeof(PathBehaviour).Name));
                Play.Press(KeyCode.F6);
                Assert.True(GameState.Instance.IsLoading);
            });
        }
        // Without the flag the keys do nothing.
        using (new DataFolder())
        {
            Character albert = Ship();
            Play.Press(KeyCode.End);
            Play.Press(KeyCode.PageDown);
            Play.Press(KeyCode.Home);
            Assert.Equal("KeyboardLeft", albert.Controller.name);
            Assert.Equal(string.Empty, Configuration.Instance.LanguageCode);
            Assert.Null(UnityEngine.Object.FindObjectOfType<Micro>());
        }
    }

    [Fact]
    public void WithThePlaythroughFlagTheMenuSceneStartsAPlaythroughThatJoinsAPlayer()
    {
        using (DataFolder data = new DataFolder())
        {
            WithFlag("-playthrough", () =>
            {
                Scenes.Register();
                SceneManager.LoadScene("MenuReady");
                Engine.Frame();
                new GameObject("Playthrough").AddComponent<CheckIfRunPlaythroughAction>().m_OnStart = true;
                Engine.Seconds(4f);
                Assert.Equal(0, UnityEngine.Object.FindObjectOfType<MainMenu>().Selected);
                Assert.Contains("Opening Menu", File.ReadAllText(data.File("Playthrough.txt")));
            });
        }
    }

    /// <summary>
    /// The watercolor test's one batch of lines: on a dark screen each line lands on a dark pixel
    /// and hangs on the nearest sprite; on the camera's own blue background, with no pixel dark
    /// enough, the frame still ends, with no line placed and the flag reset.
    /// </summary>
    [Fact]
    public void TheWatercolorTestPlacesLinesOnDarkPixelsAndEndsOnAScreenWithout()
    {
        using (new DataFolder())
        {
            Play.Boot("Ship");
            Camera camera = Camera.main;
            Color background = camera.backgroundColor;
            camera.backgroundColor = Color.black;
            DebugTestWatercolor watercolor = new GameObject("Watercolor").AddComponent<DebugTestWatercolor>();
            watercolor.m_LinePrefab = Engine.CreatePrefab("Line");
            watercolor.m_LineCount = 3;
            watercolor.m_Test = true;
            Engine.Frame();
            Func<int> lines = () => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "Line(Clone)" && t.parent.GetComponent<SpriteRenderer>() != null);
            Assert.Equal(3, lines());

            camera.backgroundColor = background;
            watercolor.m_Test = true;
            Thread frame = new Thread(() => Engine.Frame()) { IsBackground = true };
            frame.Start();
            Assert.True(frame.Join(TimeSpan.FromSeconds(60)));
            Assert.False(watercolor.m_Test);
            Assert.Equal(3, lines());
        }
    }
}
