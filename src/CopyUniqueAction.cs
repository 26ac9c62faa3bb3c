/*
 * Copies the CompareValue of a Unique found on or under a given object into a target Unique, which
 * falls back to one on this object when none is assigned.
 */
using UnityEngine;

public class CopyUniqueAction : ObjectAction
{
    [Tooltip("If null searches locally.")]
    public Unique m_Target;

    private void Awake()
    {
        if (m_Target == null)
            m_Target = GetComponent<Unique>();

        if (m_Target == null)
            Debug.LogWarning("Copy unique action has no target.", this);
    }

    protected override void OnEachObjectAction(GameObject a_GameObject)
    {
        base.OnEachObjectAction(a_GameObject);

        if (!m_Target || !a_GameObject)
            return;

        // The search covers the object and its children; when none is found the target keeps its
        // old value and only a warning is logged.
        Unique other = a_GameObject.GetComponentInChildren<Unique>();
        if (other)
            m_Target.CompareValue = other.CompareValue;
        else
            Debug.LogWarning("Could not find Unique in target.");
    }
}
