/*
 * Tests the story generator, with each test in its own DataFolder so the engine and save game
 * start empty. The first test sets GameState's seed before each GenerateStory call and compares
 * the digit and letter strings across runs. The second adds extra pinch sections before
 * generating. The third fires a SceneAction into the ship scene and follows the arc through the
 * save file, the calendar and the puzzle sections, all read back from the shared Storyteller and
 * GameState singletons.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StorytellerTests
{
    [Fact]
    public void AVoyageRepeatsForItsSeedAndLettersDoNotRepeatWithinAnAlphabet()
    {
        using (DataFolder data = new DataFolder())
        {
            Scenes.Register();
            Storyteller storyteller = Storyteller.Instance;
            GameState.Instance.RandomSeed = 42;
            storyteller.GenerateStory(false);
            string numbers = storyteller.m_RandomNumberString;
            string letters = storyteller.m_RandomLetterString;

            // The run with seed 43 falls between the two runs with seed 42, so the later asserts
            // show the strings depend on the seed alone and not on an earlier run.
            GameState.Instance.RandomSeed = 43;
            storyteller.GenerateStory(false);
            Assert.NotEqual(letters, storyteller.m_RandomLetterString);

            GameState.Instance.RandomSeed = 42;
            storyteller.GenerateStory(false);
            Assert.Equal(numbers, storyteller.m_RandomNumberString);
            Assert.Equal(letters, storyteller.m_RandomLetterString);
            Assert.Equal(100, numbers.Length);
            Assert.True(numbers.All(char.IsDigit));
            // With the A to Z check below, this means the first 26 letters hold each letter
            // exactly once.
            Assert.Equal(26, letters.Substring(0, 26).Distinct().Count());
            Assert.True(letters.All(c => c >= 'A' && c <= 'Z'));
        }
    }

    /// <summary>
    /// With more pinch candidates than the target, the arc holds the target count of them.
    /// </summary>
    [Fact]
    public void AnArcPicksItsTargetPinchesFromMoreCandidates()
    {
        using (DataFolder data = new DataFolder())
        {
            Scenes.Register();
            Storyteller storyteller = Storyteller.Instance;
            // Six candidates is more than the four pinches the arc is expected to keep.
            for (int i = 0; i < 6; i++)
            {
                storyteller.m_Pinches.Add(new GameObject("Pinch " + i).AddComponent<PuzzleSection>());
            }
            storyteller.GenerateStory(false);
            // Counts only the arc entries that are among the pinches added above.
            Assert.Equal(4, storyteller.m_StoryArc.Count(s => storyteller.m_Pinches.Contains(s)));
        }
    }

    [Fact]
    public void ASceneActionTakesTheStoryToTheShipWhereItsTicksWeakenTheArcAndTheCalendarFollows()
    {
        using (DataFolder data = new DataFolder())
        {
            Play.Boot("Introduction");
            Storyteller storyteller = Storyteller.Instance;
            storyteller.GenerateStory(true);
            // The introduction's way on to the ship, as its scene would hold it.
            GameObject exit = new GameObject("ToShip");
            // The object stays inactive while the SceneAction is added and set up, so the
            // component wakes with its scene name and region already in place.
            exit.SetActive(false);
            SceneAction toShip = exit.AddComponent<SceneAction>();
            toShip.m_SceneName = "Ship";
            toShip.m_LoadToRegion = GameRegion.Ship;
            exit.SetActive(true);
            Engine.Frame();
            Events.Send(exit, "Action", exit);
            Engine.Seconds(2f);

            Assert.Equal("Ship", SceneManager.GetActiveScene().name);
            Assert.True(storyteller.Running);
            // Region is matched as the enum's integer value, the form it takes in the saved text.
            string save = File.ReadAllText(data.File("SavedGame.39d"));
            Assert.Contains("\"Region\": " + (int)GameRegion.Ship, save);
            Assert.Contains("\"Tick\": 1", save);

            // The ship's calendar flips to the tick's day (39 days over the arc's two puzzles),
            // where the first puzzle weakens; fixing it moves the story on to the voyage's end.
            // Its date display lists one date, so from the second day it shows none.
            Calendar calendar = new GameObject("Calendar").AddComponent<Calendar>();
            // At 0.1 seconds per day, 20 days take 2 seconds and the next 19 take 1.9 seconds, so
            // each three-second wait covers a flip.
            calendar.m_WaitPerIncrement = 0.1f;
            calendar.m_DateDisplay = new GameObject("Date").AddComponent<TextMesh>();
            calendar.m_Dates = ScriptableObject.CreateInstance<SpeechProperties>();
            calendar.m_Dates.m_Lines.Lines.Add(new SpeechLine());
            Engine.Seconds(3f);
            Assert.Equal(20f, GameState.Instance.Calendar);
            Assert.Null(calendar.m_DateDisplay.text);
            PuzzleSection crisis = (PuzzleSection)storyteller.m_StoryArc[0];
            Assert.True(crisis.IsWeakened);
            crisis.Fix();
            // Fixing the weakened puzzle moves the tick from 1 to 2 at once, before any more time
            // passes.
            Assert.Equal(2, GameState.Instance.Tick);
            Engine.Seconds(3f);
            Assert.Equal(39f, GameState.Instance.Calendar);
            Assert.True(((PuzzleSection)storyteller.m_StoryArc[1]).IsWeakened);
            // Once the second tick is reached, the storyteller stops running even though the
            // second puzzle is weakened.
            Assert.False(storyteller.Running);
        }
    }
}
