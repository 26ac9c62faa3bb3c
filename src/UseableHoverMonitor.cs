/*
 * Reports a true state while the linked Useable has at least one hover entry, and false when no
 * Useable is assigned.
 */
using UnityEngine;

public class UseableHoverMonitor : ContinuousAction
{
	public Useable m_Useable = null;

	protected override bool TestState ()
	{
		if (m_Useable)
			return m_Useable.Hover.Count > 0;
		else
			return false;
	}
}
