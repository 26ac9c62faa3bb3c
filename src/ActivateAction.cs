/*
 * Sets a target object active or inactive when the action fires; in toggle mode the stored state
 * flips after each firing.
 */
using UnityEngine;

public class ActivateAction : SingleAction
{
    [Tooltip("If null uses self.")]
    public GameObject m_Target;
    public bool m_Toggle;
    public bool m_SetActive;

    protected override void Start()
    {
        if (m_Target == null) m_Target = gameObject;
        if (m_Toggle)
        {
            // Toggle mode starts from the opposite of the target's current state, so the first
            // firing visibly flips it.
            m_SetActive = !Helpers.activeSelfT(m_Target);
        }

        base.Start();
    }

    public override void OnAction()
    {
        if (m_Target)
        {
            Helpers.SetActiveT(m_Target, m_SetActive);
            if (m_Toggle)
            {
                m_SetActive = !m_SetActive;
            }
        }
    }
}
