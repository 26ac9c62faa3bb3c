/*
 * When fired, sets a named boolean parameter on every found animator; toggle mode alternates the
 * value after each firing.
 */
using System.Linq;
using UnityEngine;

public class BooleanAction : AnimatorAction
{
    public string m_BooleanName = "Boolean";
    public bool m_SetToState = true;
    public bool m_Toggle;
    [Tooltip("On start, read SetToState from animator")]
    public bool m_StartSynced = true;

    protected override void OnFoundAnimator()
    {
        base.OnFoundAnimator();

        // With syncing on, the toggle starts from the opposite of the first animator's current
        // value, so the first firing flips it.
        if (m_Toggle && m_StartSynced)
        {
            m_SetToState = !Helpers.First(m_FoundAnimators).GetBool(m_BooleanName);
        }
    }

    public override void OnAction()
    {
        base.OnAction();

        if (m_FoundAnimators.Count > 0)
        {
            m_FoundAnimators.ForEach(a =>
            {
                a.SetBool(m_BooleanName, m_SetToState);
            });

            if (m_Toggle)
            {
                m_SetToState = !m_SetToState;
            }
        }
    }
}
