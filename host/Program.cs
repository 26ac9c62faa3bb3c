// The host: plays the engine's part for the game's scripts. It builds the scenes in code, loads the
// main menu and runs frames, pressing the keys and setting the input axes read from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Frames run after each key press, so the game can answer it before the next line is read.
    /// </summary>
    const int FramesAfterKey = 10;

    /// <summary>
    /// The scene and pause menu state the last report was about.
    /// </summary>
    static string s_Reported;
    static bool s_Paused;

    /// <summary>
    /// The first argument is the data folder (save game and preferences); without one it is the
    /// folder "data" in the working directory. One gamepad is connected. Each line of standard input
    /// names a KeyCode that is held down for one frame, or is "AXIS VALUE", which sets that input
    /// axis until another line sets it; a blank line lets one second pass. Ends at Application.Quit
    /// or at the end of input, after one more second.
    /// </summary>
    public static int Main(string[] a_Args)
    {
        string data = Path.GetFullPath(a_Args.Length > 0 ? a_Args[0] : "data");
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        Input.SetJoystickNames("Gamepad");

        Scenes.Register();
        SceneManager.LoadScene("MenuReady");
        Engine.Seconds(1f);
        Report();

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            string[] axis = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            KeyCode key;
            float value;
            if (line.Length == 0)
            {
                Engine.Seconds(1f);
            }
            else if (axis.Length == 2 && float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                Input.SetAxis(axis[0], value);
                Engine.Frames(FramesAfterKey);
            }
            else if (Enum.TryParse(line, true, out key))
            {
                Input.SetKey(key, true);
                Engine.Frame();
                Input.SetKey(key, false);
                Engine.Frames(FramesAfterKey);
            }
            else
            {
                Console.WriteLine("Host: no KeyCode named \"" + line + "\"");
            }
            Report();
        }
        if (!Engine.QuitRequested)
        {
            Engine.Seconds(1f);
        }
        return 0;
    }

    /// <summary>
    /// Once per scene, a line of what booted: language, controllers, characters and their
    /// controllers, and the menu pages shown. A line too when the pause menu opens or closes.
    /// </summary>
    static void Report()
    {
        PauseView pause = UnityEngine.Object.FindObjectOfType<PauseView>();
        if ((pause && pause.IsViewActive) != s_Paused)
        {
            s_Paused = !s_Paused;
            Console.WriteLine(s_Paused ? "Host: pause menu shown" : "Host: pause menu closed");
        }
        string scene = SceneManager.GetActiveScene().name;
        if (scene == s_Reported || !Level.Instance)
        {
            return;
        }
        s_Reported = scene;
        string report = "Host: scene " + scene + "; region " + GameState.Instance.Region + "; language " + Language.Instance.LanguageCode;
        report += "; controllers " + string.Join(", ", Resources.LoadAll<IController>("Input").Select(c => c.name));
        report += "; characters " + string.Join(", ", Level.Instance.GetCharacters(Identity.All).Select(c => c.name + " (" + c.Controller.name + ")"));
        MainMenu menu = UnityEngine.Object.FindObjectOfType<MainMenu>();
        if (menu)
        {
            report += "; menu " + string.Join(", ", menu.GetComponentsInChildren<MenuItem>().Select(m => m.name));
        }
        Console.WriteLine(report);
    }
}
