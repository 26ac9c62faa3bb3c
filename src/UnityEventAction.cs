/*
 * Invokes the serialized UnityEvent after the base action handling.
 */
using UnityEngine;
using UnityEngine.Events;

public class UnityEventAction : SingleAction
{
    [SerializeField]
    UnityEvent m_Event = null;

    public override void OnAction()
    {
        base.OnAction();

        m_Event.Invoke();
    }
}
