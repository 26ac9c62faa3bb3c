// Achievements and stats reach Steam through the scene actions and come back at the next launch.
using UnityEngine;
using Xunit;

public class AchievementTests
{
    [Fact]
    public void AStatIncrementedInOneRunReadsTheSumInTheNext()
    {
        using (DataFolder data = new DataFolder())
        {
            Launch();
            Assert.Equal(1u, Achievements.Instance.ReadStatistic(StatisticEnum.STAT_ASTEROIDS_BROKEN));

            DataFolder.NewRun();
            Launch();
            Assert.Equal(2u, Achievements.Instance.ReadStatistic(StatisticEnum.STAT_ASTEROIDS_BROKEN));
        }
    }

    /// <summary>
    /// A run of the game: Steam starts and the stats load, then a scene's
    /// actions unlock an achievement and count a broken asteroid as they start.
    /// </summary>
    static void Launch()
    {
        Achievements.Instance.Resolve();
        Engine.Seconds(0.5f);

        GameObject scene = new GameObject("Asteroid");
        scene.SetActive(false);
        SetAchievementAction unlock = scene.AddComponent<SetAchievementAction>();
        unlock.m_OnStart = true;
        Assets.Set(unlock, "m_Achievement", AchievementEnum.ACH_LAND_ON_MARS);
        IncrementStatAction increment = scene.AddComponent<IncrementStatAction>();
        increment.m_OnStart = true;
        Assets.Set(increment, "m_Statistic", StatisticEnum.STAT_ASTEROIDS_BROKEN);
        scene.SetActive(true);
        Engine.Frames(2);
    }
}
