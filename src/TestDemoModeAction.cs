/*
 * Routes the action to one of two events depending on demo mode. In demo mode it also sends an
 * analytics design message marking demo completion.
 */
using UnityEngine;

public class TestDemoModeAction : SingleAction
{
    [SerializeField]
    GameObject m_DemoTarget;
    [SerializeField]
    GameObject m_NormalTarget;
    [SerializeField]
    string m_DemoAction = string.Empty;
    [SerializeField]
    string m_NormalAction = string.Empty;

    public override void OnAction()
    {
        base.OnAction();

        if (Helpers.IsDemoMode)
        {
            // With a null target only the broadcast copy is delivered, since Send then has no
            // object to match for the local copy.
            Events.Send(gameObject, m_DemoAction, m_DemoTarget);

            DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.MARKETING, MarketingCategory.DEMO, DemoCategory.COMPLETE), null);
        }
        else
        {
            Events.Send(gameObject, m_NormalAction, m_NormalTarget);
        }
    }
}
