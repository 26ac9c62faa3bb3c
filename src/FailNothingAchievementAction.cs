/*
 * Unlocks the fail-nothing achievement when the game ended by landing, no counted section needed
 * more than one attempt, and the tea-failed flag was never recorded as true.
 */
using System;
using System.Linq;

using UnityEngine;

public class FailNothingAchievementAction : SingleAction
{
    [SerializeField]
    private string m_TeaFailedPersistence = "TEA_FAILED";

    public override void OnAction()
    {
        base.OnAction();

        // The flag is looked up by its configured persistence key.
        bool getTea = DeepSingleton<GameState>.Instance.ActionData.Exists(
            a => a.Key == this.m_TeaFailedPersistence && a.Value == true);
        int some = DeepSingleton<GameState>.Instance.SectionData.Count(s => s.CountFail && s.Attempts > 1);

        if (!getTea && some == 0 &&
            DeepSingleton<GameState>.Instance.EndState == GameEndingEnum.Landed)
        {
            DeepSingleton<Achievements>.Instance.UnlockAchievement(AchievementEnum.ACH_FAIL_NOTHING);
        }
    }
}
