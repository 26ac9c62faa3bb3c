/*
 * Shuffles an arrangement when the action fires, using the arrangement on its own object if none
 * is assigned.
 */
using UnityEngine;

public class ArrangeAction : SingleAction
{
    public enum Action
    {
        Shuffle
    }

    [Tooltip("Uses current object if null.")]
    public Arrangement m_Target;
    public Action m_Action;

    /// <summary>
    /// The fallback is resolved in Awake, so it is in place before Start or any firing.
    /// </summary>
    void Awake()
    {
        if (m_Target == null)
        {
            m_Target = GetComponent<Arrangement>();
        }

        if (m_Target == null)
        {
            Debug.LogWarning("Could not find target in shuffle arrangement.", this);
        }
    }

    public override void OnAction()
    {
        if (m_Action == Action.Shuffle)
        {
            m_Target.Shuffle();
        }
    }
}
