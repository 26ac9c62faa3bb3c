/*
 * Moves activation from this object to m_Target when the action runs. The target is activated
 * before this object is deactivated, and nothing happens without a target.
 */
using UnityEngine;

public class SwitchAction : SingleAction
{
    public GameObject m_Target = null;

    protected override void Start()
    {
        if (m_Target == null)
            Debug.LogWarning("SwitchAction " + name + " has no target object");

        base.Start();
    }

    public override void OnAction()
    {
        if (m_Target)
        {
            m_Target.SetActiveT(true);
            gameObject.SetActiveT(false);
        }
    }
}
