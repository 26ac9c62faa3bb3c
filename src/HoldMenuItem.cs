using System;
using UnityEngine;
using System.Linq;

// MenuItem that runs event on complete target when any character is holding
public class HoldMenuItem : DataMenuItem
{
	// inspector
	[SerializeField] private float m_HoldTime = 0.8f;
	/// <summary>
	/// Progress is elapsed hold time over the required time, e.g. 0.4 of 0.8 seconds shows 0.5.
	/// </summary>
	[SerializeField] private IProgressBar m_Progress;
	[SerializeField] private GameObject m_CompleteTarget;
	[SerializeField] private string m_CompleteEvent = String.Empty;

	// internal
	private float m_Time;

	protected override void OnUpdate()
	{
		base.OnUpdate();

		var characters = MonoSingleton<Level>.Instance.GetCharacters(Identity.All);
		// Any one character holding counts, and time resets to zero as soon as nobody holds.
		if (characters.Exists (c => c.Controller.Primary (Separation.Combined)))
		{
			// Handle hold action
			m_Time += Time.deltaTime;
			if (m_Time > m_HoldTime)
			{
				Events.Send(gameObject, m_CompleteEvent, m_CompleteTarget ? m_CompleteTarget : gameObject);
				// Reset after firing, so holding on fires again every hold period.
				m_Time = 0.0f;
			}
		}
		// nobody is holding, so reset our time to a zero state
		else
		{
			m_Time = 0.0f;
		}

		// sets the circular progress (current time passed / required time to goal). The value gets clamped to be in the 0-1 range.
		if (m_Progress != null)
		{
			m_Progress.SetValue(m_Time / m_HoldTime, false);
		}
	}
}
