/*
 * Sends the true event when every gathered object's name equals m_TestName, or contains it when
 * m_Contains is set, and sends the false event otherwise.
 */
using UnityEngine;

public class TestNameMonitor : ObjectAction
{
	public string m_TestName = string.Empty;
	public bool m_Contains = false;
	public string m_TrueEvent = "True";
	public string m_FalseEvent = "False";
	public GameObject m_TrueTarget;
	public GameObject m_FalseTarget;
	
	protected override void OnObjectsAction()
	{
		TestAndSend( true );
	}
	
	void TestAndSend( bool a_AlwaysSend )
	{
		// An empty list sends no event at all, not even the false event.
		if (m_TestObjects.Count == 0)
			return;
		
		int passed = 0;
		foreach (GameObject o in m_TestObjects)
		{
			// A null entry never passes, so any null in the list leads to the false event.
			if (o != null)
			{
				if (m_Contains && o.name.Contains(m_TestName) || 
				!m_Contains && o.name == m_TestName)
				{
					passed++;
				}
			}
		}
		
		if (passed == m_TestObjects.Count)
		{
			Events.Send( gameObject, m_TrueEvent, m_TrueTarget != null ? m_TrueTarget : gameObject );
		}
		else
		{
			Events.Send( gameObject, m_FalseEvent, m_FalseTarget != null ? m_FalseTarget : gameObject );
		}
	}
}
