/// <summary>
/// When fired, unlocks the single-sitting achievement if the game state records zero sessions.
/// </summary>
public class SinglePlaythroughAchievementAction : SingleAction
{
    public override void OnAction()
    {
        base.OnAction();

        if (DeepSingleton<GameState>.Instance.Sessions == 0)
        {
            DeepSingleton<Achievements>.Instance.UnlockAchievement(AchievementEnum.ACH_SINGLE_SITTING);
        }
    }
}
