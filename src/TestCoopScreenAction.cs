/*
 * When triggered, reads SkipCoopSplash from the configuration and sends either the skip event or
 * the show event, each to its own target or to this object if none is set.
 */
using UnityEngine;

public class TestCoopScreenAction : SingleAction
{
	public GameObject m_ShowTarget;
	public GameObject m_SkipTarget;
	public string m_ShowAction = string.Empty;
	public string m_SkipAction = string.Empty;
	
	public override void OnAction()
	{
        if (DeepSingleton<Configuration>.Instance.SkipCoopSplash)
        {
            Events.Send(gameObject, m_SkipAction, m_SkipTarget ? m_SkipTarget : gameObject);
        }
        else
        {
            Events.Send(gameObject, m_ShowAction, m_ShowTarget ? m_ShowTarget : gameObject);
            
        }
	}
}
