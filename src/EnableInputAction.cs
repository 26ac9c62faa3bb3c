/// <summary>
/// Turns game input on or off globally through the Controls singleton.
/// </summary>
public class EnableInputAction : SingleAction
{
    public bool m_SetEnabled;

    public override void OnAction()
    {
        DeepSingleton<Controls>.Instance.InputEnabled = m_SetEnabled;
    }
}
