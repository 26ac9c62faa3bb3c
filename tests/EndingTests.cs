/*
 * Boots the Mars scene and wires ending actions onto one object. It checks that only the landed
 * ending reaches the achievement step, through the analytics lines logged and the save file on
 * disk.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EndingTests
{
    [Fact]
    public void TheLandedEndingAnswersOnlyItsOwnActionAndUnlocksTheEndAchievements()
    {
        using (DataFolder data = new DataFolder())
        {
            Play.Boot("Mars");

            // Either ending can be set; the ending scene asks for the landed one, which unlocks the
            // end achievements.
            GameObject ending = new GameObject("Ending");
            ending.SetActive(false);
            SetEndingAction exploded = ending.AddComponent<SetEndingAction>();
            exploded.m_OnEvent = "Explode";
            exploded.m_GameEnding = GameEndingEnum.Exploded;
            SetEndingAction landed = ending.AddComponent<SetEndingAction>();
            landed.m_OnEvent = "Land";
            landed.m_GameEnding = GameEndingEnum.Landed;
            // Answers End only when the recorded ending is Landed, and then passes Credits on to
            // the achievements action.
            OnEndingAction onLanded = ending.AddComponent<OnEndingAction>();
            onLanded.m_OnEvent = "End";
            onLanded.m_MatchEnding = GameEndingEnum.Landed;
            onLanded.m_SendEvent = "Credits";
            GameEndAchievementsAction achievements = ending.AddComponent<GameEndAchievementsAction>();
            achievements.m_OnEvent = "Credits";
            // Speedrun limits in seconds: a run of 2000 is over the fast limit of 1800 but within
            // the medium limit of 3600, so only the medium speed achievement is expected.
            Assets.Set(achievements, "m_SpeedrunMediumSeconds", 3600);
            Assets.Set(achievements, "m_SpeedrunFastSeconds", 1800);
            ending.SetActive(true);
            Engine.Frame();

            // The exploded ending gets no answer; the landed one, in 2000 seconds, does.
            List<string> log = Play.Logged(() =>
            {
                Events.Send(ending, "Explode", ending);
                Events.Send(ending, "End", ending);
                // Set before Land and End so that the achievements step reads this elapsed time
                // when Credits arrives.
                GameState.Instance.SecondsElapsed = 2000f;
                Events.Send(ending, "Land", ending);
                Events.Send(ending, "End", ending);
            });

            // The save file written to the data folder holds the end state that was reached.
            Assert.Contains("\"EndState\": 2", File.ReadAllText(data.File("SavedGame.39d")));
            // Steam took the unlocks: a refused one would have logged an error.
            Assert.Equal(new List<string> {
                "Log [analytics] design story:ending Exploded",
                "Log [analytics] design story:ending Landed",
                "Log [analytics] design achievement:unlock ACH_FINISH_MULTIPLAYER",
                "Log [analytics] design achievement:unlock ACH_SPEED_MEDIUM" }, log);
        }
    }
}
