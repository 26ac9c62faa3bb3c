using System.Linq;

public class InkPersistenceAction : SingleAction
{
    public override void OnAction()
    {
        // Includes inactive splats so hidden ones are still saved.
        var allSplats = MonoSingleton<Level>.Instance.GetComponentsInChildren<InkSplat>(true).ToList();
        var cleaned = allSplats.Where(s => !s.Cleaned).ToList();

        // Clear out all old ones first, never use this twice
        DeepSingleton<GameState>.Instance.Ink.Clear();

        cleaned.ForEach(i =>
        {
            // Save all extra, non-cleaned ones
            DeepSingleton<GameState>.Instance.Ink.Add(i.transform.position);
        });

        // I mean any, because you may not have started cleaning. 
        // Nobody wins when someone is blindly cleaning... skipping only makes it weirder

        DeepSingleton<GameState>.Instance.SaveToPersistence();

        // Clean-ink unlocks only when no splat is left; leave-ink only when none was cleaned.
        if (cleaned.Count == 0)
            DeepSingleton<Achievements>.Instance.UnlockAchievement(AchievementEnum.ACH_CLEAN_INK);

        if (!DeepSingleton<GameState>.Instance.IsAnyInkCleaned)
            DeepSingleton<Achievements>.Instance.UnlockAchievement(AchievementEnum.ACH_LEAVE_INK);
    }
}
