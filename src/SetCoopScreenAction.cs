/// <summary>
/// Stores in configuration whether the coop splash screen should be skipped.
/// </summary>
public class SetCoopScreenAction : SingleAction
{
	public bool m_SkipCoopScreen = true;

	public override void OnAction()
	{
		DeepSingleton<Configuration>.Instance.SkipCoopSplash = m_SkipCoopScreen;
	}
}
