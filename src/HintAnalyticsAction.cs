/*
 * Sends a hint show or hide analytics event.
 */
using UnityEngine;

public class HintAnalyticsAction : SingleAction
{
    public bool m_IsShow = true;
    [Tooltip("Uses gameObject name by default.")]
    public string m_NameOverride = string.Empty;

    public override void OnAction()
    {
        // When the override is empty, the game object's name is sent as the label.
        DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.HINT, m_IsShow ? HintCategory.SHOW : HintCategory.HIDE), m_NameOverride == string.Empty ? gameObject.name : m_NameOverride);
    }
}
