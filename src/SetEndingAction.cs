/// <summary>
/// Records the chosen game ending in game state and reports it to analytics as a story event.
/// </summary>
public class SetEndingAction : SingleAction
{
	public GameEndingEnum m_GameEnding;

	public override void OnAction()
	{
		DeepSingleton<GameState>.Instance.GameEnding = m_GameEnding;
		DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.STORY, StoryCategory.ENDING), m_GameEnding.ToString());
	}
}
