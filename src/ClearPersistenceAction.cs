public class ClearPersistenceAction : SingleAction
{
    public override void OnAction()
    {
        // The false argument is passed through as given.
        DeepSingleton<GameState>.Instance.ClearPersistence(false);
    }
}
