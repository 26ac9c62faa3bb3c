/*
 * Reveals the listed line objects one at a time in shuffled order, one after each m_TimePerHint of
 * game time, and sends m_OnShowEvent with each reveal.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConnectionsHints : MonoBehaviour {
	public List<GameObject> m_Lines = new List<GameObject>();
	
	public float m_TimePerHint;
	
	public string m_OnShowEvent = "Show";
	
	private float m_Time;

	// Use this for initialization
	void Start () {
		Helpers.Shuffle (m_Lines);
	}
	
	// Update is called once per frame
	void Update () {
		m_Time += GameTime.delta;
		
		if (m_Time > m_TimePerHint && m_Lines.Count > 0) {
			GameObject line = Helpers.First (m_Lines);
			Helpers.SetActiveT (line, true, null);
			// Removing the revealed line shrinks the list, so reveals stop once it is empty.
			m_Lines.Remove (line);
			
			m_Time = 0f;
			
			Events.Send(this.gameObject, m_OnShowEvent, this.gameObject);
		}
	}
}
