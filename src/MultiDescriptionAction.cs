using System;

using UnityEngine;

/// <summary>
/// Feeds the MultiDescription on the same GameObject; does nothing without one.
/// </summary>
public class MultiDescriptionAction : SingleAction
{
    public DescriptionType m_Type;      // Type of description we're incrementing.
    public int m_Increment;             // Amount to increment the description by.

    public bool m_Set;          // Instead of incrementing, set the value.
    public int m_SetTo;

    private MultiDescription m_MultiDescription;

    protected override void Start()
    {
        m_MultiDescription = GetComponent<MultiDescription>();
        if (m_MultiDescription == null)
        {
            Debug.LogWarning("MultiDesciptionAction " + name + " should be attached to a MultiDescirption.");
        }
        base.Start();
    }

    // React to an action.
    public override void OnAction()
    {
        if (m_MultiDescription)
        {
            m_MultiDescription.UpdateElement(m_Type, m_Increment, m_Set, m_SetTo);
        }
    }
}
