/// <summary>
/// Sets a named integer parameter to m_SetToValue on every animator the AnimatorAction base found.
/// </summary>
public class IntAction : AnimatorAction
{
    public int m_SetToValue;
    public string m_IntName = "Int";

    public override void OnAction()
    {
        base.OnAction();

        if (m_FoundAnimators.Count > 0)
            m_FoundAnimators.ForEach(a => a.SetInteger(m_IntName, m_SetToValue));
    }
}
