using System.Linq;
using UnityEngine;

// Shows a hint at the first active useable after it has been waiting for a while
public class KrakenStomach : MonoBehaviour
{
	[Header("Hints")]
	[SerializeField] private GameObject m_HintPrefab;
	[SerializeField] private float m_HintWaitTime = 120;

	// internal
	private float m_Time;
	private GameObject m_Hint;

	// inspector
	[SerializeField] private System.Collections.Generic.List<GameObject> m_Useables = new System.Collections.Generic.List<GameObject>();

	private void Update ()
	{
		// Find the first active useable in the list, or null
		GameObject active = m_Useables.FirstOrDefault (Helpers.activeSelfT);
		if (m_Hint != null)
		{
			// Hints are matched to useables by name, so two useables with the same name would
			// share one hint.
			if (active == null || active.name != m_Hint.name)
			{
				m_Time = 0.0f;
				if (m_Hint)
				{
					Destroy (m_Hint.gameObject);
					m_Hint = null;
				}
			}
		}

		if (active != null && m_Hint == null)
		{
			// Uses game time, so the idle count does not advance while paused.
			m_Time += GameTime.delta;
			if (m_Time > m_HintWaitTime)
			{
				// Reset so a new hint needs another full wait once this one is removed.
				m_Time = 0.0f;
				m_Hint = Instantiate (m_HintPrefab, transform);
				m_Hint.transform.position = active.transform.position;
				m_Hint.name = active.name;
			}
		}
	}
}
