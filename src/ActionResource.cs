/*
 * Base class for tools a character holds: subclasses override the start, update and end hooks and
 * AnimEvent. Assigning Character keeps AnimEvent subscribed to that character's
 * AnimationEventProxy. The hold, timing and control fields are only stored here.
 */
using UnityEngine;

public class ActionResource : MonoBehaviour
{
    public Character Character
    {
        get
        {
            return m_Character;
        }

        // Setting null unhooks the old proxy, so a dropped tool no longer hears the character.
        set
        {
            m_Character = value;
            if(m_Character)
            {
                // Unsubscribe from the previous proxy before subscribing to the new one, so a tool
                // passed between characters never gets each event twice.
                if(m_Proxy)
                {
                    m_Proxy.OnEvent -= AnimEvent;
                }
                // If the new character has no AnimationEventProxy, m_Proxy ends up null and no
                // animation events arrive.
                m_Proxy = m_Character.GetComponent<AnimationEventProxy>();
                if(m_Proxy)
                {
                    m_Proxy.OnEvent += AnimEvent;
                }
            }
            else if(m_Proxy)
            {
                m_Proxy.OnEvent -= AnimEvent;
                m_Proxy = null;
            }
        }
    }

    public virtual void ActionStart(bool a_IsHold) { }
    public virtual void ActionUpdate(bool a_IsHold) { }
    public virtual void ActionEnd(bool a_IsHold) { }

    protected virtual void AnimEvent(string a_Event) { }

    public bool m_DetectHold = false;
    public float m_HoldThreshold = 0.0f;
    public float m_ActionTime = 1.0f;
    public float m_WaitTime = 1.0f;
    [Tooltip("Combine inputs for singleplayer")]
    public Separation m_Control = Separation.Individual;

    Character m_Character;
    AnimationEventProxy m_Proxy;
}
