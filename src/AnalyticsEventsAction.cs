/*
 * On firing, sends one design analytics event whose identifier is assembled from three configured
 * parts, with no accompanying text.
 */
using UnityEngine;

public class AnalyticsEventsAction : SingleAction
{
    [SerializeField]
    private string m_Event_0 = string.Empty;
    [SerializeField]
    private string m_Event_1 = string.Empty;
    [SerializeField]
    private string m_Event_2 = string.Empty;

    public override void OnAction()
    {
        DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(new string[] { this.m_Event_0, this.m_Event_1, this.m_Event_2 }), null);
    }
}
