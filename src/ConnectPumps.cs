/*
 * Keeps connected pumps in step: each frame it updates every listed pump, averages Percent over
 * the pumps that are held and whose paired object is active, and writes that average to the active
 * pumps nobody holds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ConnectPumps : MonoBehaviour
{
	#region Fields
	public List<PumpPair> m_PumpPairs = new List<PumpPair>();
	#endregion Fields
	
	#region Methods
	private void Update()
	{
		float average = 0;
		int count = 0;
		foreach (PumpPair pair in m_PumpPairs)
		{
			pair.m_Pump.UpdatePump();
			if (pair.m_Connected.activeSelfT() && pair.m_Pump.IsHeld)
			{
				average += pair.m_Pump.Percent;
				count++;
			}
		}
		// With no held active pump, the unheld pumps keep their own Percent.
		if (count > 0)
		{
			average /= count;
			m_PumpPairs.FindAll(p => p.m_Connected.activeSelfT() && !p.m_Pump.IsHeld).ForEach(p => p.m_Pump.Percent = average);
		}
	}
	#endregion Methods
	
	#region Classes
	[Serializable]
	public class PumpPair
	{
		public MicroObjectPump m_Pump = null;
		public GameObject m_Connected = null;
	}
	#endregion Classes
}
