/*
 * Unlocks the fail-everything achievement when every section that counts failures was attempted
 * more than once; the Kraken section also qualifies with a single attempt.
 */
using System;
using System.Linq;

public class FailEverythingAchievementAction : SingleAction
{
    public override void OnAction()
    {
        base.OnAction();

        var sectionData = DeepSingleton<GameState>.Instance.SectionData;

        int all = sectionData.Count(s => s.CountFail);
        int some = sectionData.Count(s => s.CountFail && (s.Attempts > 1 || s.Section == "Kraken" && s.Attempts == 1));
        if (some == all)
        {
            DeepSingleton<Achievements>.Instance.UnlockAchievement(AchievementEnum.ACH_FAIL_EVERYTHING);
        }
    }
}
