/*
 * Unlocks end-of-game achievements when fired: one for finishing in the current coop mode, plus
 * speedrun achievements when elapsed seconds fall under each threshold.
 */
using UnityEngine;

public class GameEndAchievementsAction : SingleAction
{
    [SerializeField]
    private int m_SpeedrunMediumSeconds;
    [SerializeField]
    private int m_SpeedrunFastSeconds;

    public override void OnAction()
    {
        base.OnAction();

        if (DeepSingleton<GameState>.Instance.CoopType == CoopType.Singleplayer)
        {
            DeepSingleton<Achievements>.Instance.UnlockAchievement(AchievementEnum.ACH_FINISH_SINGLEPLAYER);
        }
        else if (DeepSingleton<GameState>.Instance.CoopType == CoopType.Multiplayer)
        {
            DeepSingleton<Achievements>.Instance.UnlockAchievement(AchievementEnum.ACH_FINISH_MULTIPLAYER);
        }

        // The two thresholds are checked separately with strict less-than. With thresholds of 3600
        // and 1800, a time of 1500 seconds unlocks both, while 2000 unlocks only the medium one.
        if (DeepSingleton<GameState>.Instance.SecondsElapsed < this.m_SpeedrunMediumSeconds)
        {
            DeepSingleton<Achievements>.Instance.UnlockAchievement(AchievementEnum.ACH_SPEED_MEDIUM);
        }
        if (DeepSingleton<GameState>.Instance.SecondsElapsed < this.m_SpeedrunFastSeconds)
        {
            DeepSingleton<Achievements>.Instance.UnlockAchievement(AchievementEnum.ACH_SPEED_FAST);
        }
    }

}
