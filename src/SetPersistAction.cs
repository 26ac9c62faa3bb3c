/// <summary>
/// Sets the game state's current region to the configured value.
/// </summary>
public class SetPersistAction : SingleAction
{
	public GameRegion m_GamePersist;

	public override void OnAction()
	{
		DeepSingleton<GameState>.Instance.GameRegion = m_GamePersist;
	}
}
