/*
 * Sets the named trigger on every animator found by the fresh search in AnimatorAction.OnAction.
 */
using UnityEngine;

public class TriggerAction : AnimatorAction
{
    public string m_TriggerName = "Trigger";

    public override void OnAction()
    {
        base.OnAction();

        if (m_FoundAnimators.Count > 0)
        {
            m_FoundAnimators.ForEach(a => a.SetTrigger(m_TriggerName));
        }
    }
}
