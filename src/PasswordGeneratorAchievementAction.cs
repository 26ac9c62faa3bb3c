/// <summary>
/// When fired, unlocks the no-password achievement unless the connections-complete persistence flag
/// is recorded as true.
/// </summary>
public class PasswordGeneratorAchievementAction : SingleAction
{
    public override void OnAction()
    {
        base.OnAction();

        bool complete = DeepSingleton<GameState>.Instance.ActionData.Exists(a => a.Key == Connections.ConnectionsCompletePersistence && a.Value == true);
        if (!complete)
        {
            DeepSingleton<Achievements>.Instance.UnlockAchievement(AchievementEnum.ACH_NO_PASSWORD);
        }
    }
}
