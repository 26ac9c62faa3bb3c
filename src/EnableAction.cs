/*
 * Sets a Behaviour's enabled state; toggle mode starts from the opposite of the state it has at
 * Start.
 */
using UnityEngine;

public class EnableAction : SingleAction
{
    public Behaviour m_Target;
    public bool m_Toggle;
    public bool m_SetEnabled;

    protected override void Start()
    {
        if (m_Target == null)
        {
            Debug.LogWarning("EnableAction " + name + " has no target object");
        }
        else if (m_Toggle)
        {
            // Seeding from the current state makes the first action flip the target, so a target
            // enabled at Start becomes disabled.
            m_SetEnabled = !m_Target.enabled;
        }

        base.Start();
    }

    public override void OnAction()
    {
        if (m_Target)
        {
            m_Target.enabled = m_SetEnabled;

            if (m_Toggle)
                m_SetEnabled = !m_SetEnabled;
        }
    }
}
