/*
 * Sets m_SetToValue on, or adds it to, one main progress bar and every bar in m_Progresses. If no
 * main bar is assigned, Start falls back to one on this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetProgressAction : SingleAction
{
	[Tooltip("If null uses self.")]
	public IProgressBar m_Progress;

	public float m_SetToValue;

	public bool m_Incremental;

	public List<IProgressBar> m_Progresses = new List<IProgressBar>();

	protected override void Start()
	{
		if (m_Progress == null)
		{
			m_Progress = GetComponent<IProgressBar>();
		}
		base.Start();
	}

	public override void OnAction()
	{
		if (m_Progress)
		{
			// Incremental mode adds to the current value: a bar at 0.25 with m_SetToValue 0.5 is
			// set to 0.75.
			if (m_Incremental)
			{
				m_Progress.SetValue(m_Progress.GetValue() + m_SetToValue);
			}
			else
			{
				m_Progress.SetValue(m_SetToValue);
			}
		}
		if (m_Incremental)
		{
			m_Progresses.ForEach(delegate (IProgressBar p)
			{
				p.SetValue(p.GetValue() + m_SetToValue);
			});
		}
		else
		{
			m_Progresses.ForEach(delegate (IProgressBar p)
			{
				p.SetValue(m_SetToValue);
			});
		}
	}
}
