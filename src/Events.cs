/*
 * A global event bus. Send delivers an event name to every registered BaseAction as a broadcast,
 * and delivers it again as a local event to actions on the target's transform. Register and
 * Unregister only queue DelayedRegister entries, which Events.Update applies. This keeps m_Actions
 * unchanged while Send enumerates it, since a List modified during foreach throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class DelayedRegister
{
    public BaseAction m_BaseAction = null;
    public bool m_IsRegister = true;

    public DelayedRegister(BaseAction a_BaseAction, bool a_IsRegister)
    {
        m_BaseAction = a_BaseAction;
        m_IsRegister = a_IsRegister;
    }
}

public static class Events
{
    private static List<BaseAction> m_Actions = new List<BaseAction>();
    private static List<DelayedRegister> m_DelayedRegister = new List<DelayedRegister>();

    private static bool m_Debug = false;

    public static void Send(MonoBehaviour a_SentFrom, string a_Event, MonoBehaviour a_SendTo = null)
    {
        Send(a_SentFrom.gameObject, a_Event, a_SendTo ? a_SendTo.gameObject : null);
    }

    public static void Send(GameObject a_SentFrom, string a_Event, GameObject a_SendTo = null)
    {
        if (a_Event == string.Empty)
        {
            return;
        }

        foreach (BaseAction action in m_Actions)
        {
            if (action != null)
            {
                action.ReceiveEvent(a_Event, false);

                // An action on the target's transform receives the event twice: first with
                // a_LocalEvent false, then with true.
                if (a_SendTo != null && action.transform == a_SendTo.transform)
                {
                    action.ReceiveEvent(a_Event, true);
                }
            }
            else if (m_DelayedRegister.Count <= 0)
            {
                Debug.LogWarning("Sending action to deleted object.", a_SendTo);
            }
        }

        if (m_Debug && a_SentFrom != null)
        {
            Debug.Log("Event : " + a_SentFrom.name + " sent \"" + a_Event + "\" to object " + (a_SendTo ? a_SendTo.name : "null"), a_SendTo);
        }
    }

    public static void Register(BaseAction a_Action)
    {
        m_DelayedRegister.Add(new DelayedRegister(a_Action, true));
    }

    public static void Unregister(BaseAction a_Action)
    {
        m_DelayedRegister.Add(new DelayedRegister(a_Action, false));
    }

    public static void Update()
    {
        // Entries are applied in queue order, so a register followed by an unregister of the same
        // action in one batch leaves it out.
        foreach (DelayedRegister delayed in m_DelayedRegister)
        {
            if (delayed.m_IsRegister)
            {
                // Keeps m_Actions sorted by m_Order by inserting before the first action with an
                // equal or higher order. With orders 0, 2, 5, a new order-2 action goes to index
                // 1, ahead of the existing 2, and a new order-9 action finds no match and is
                // appended.
                int index = m_Actions.FindIndex(a => a.m_Order >= delayed.m_BaseAction.m_Order);
                m_Actions.Insert(index == -1 ? m_Actions.Count : index, delayed.m_BaseAction);
            }
            else
            {
                m_Actions.Remove(delayed.m_BaseAction);
            }
        }

        m_DelayedRegister.Clear();
    }
}
