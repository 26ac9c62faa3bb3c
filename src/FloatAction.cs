/// <summary>
/// Sets a named float parameter to m_SetToValue on every animator the AnimatorAction base found.
/// </summary>
public class FloatAction : AnimatorAction
{
    public float m_SetToValue;
    public string m_FloatName = "Float";

    public override void OnAction()
    {
        base.OnAction();

        if (m_FoundAnimators.Count > 0)
            m_FoundAnimators.ForEach(a => a.SetFloat(m_FloatName, m_SetToValue));
    }
}
