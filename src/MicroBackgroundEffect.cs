using UnityEngine;

/// <summary>
/// Background effect of the micro view: the blur of BackgroundEffect plus an ink wash, eased in
/// and out by RunInk and published as the global shader value _MicroPercent.
/// </summary>
public class MicroBackgroundEffect : BackgroundEffect
{
	[Tooltip("Ink amount when shown.")]
	public float m_InkShown = 1f;
	public string m_InkProperty = "_MicroPercent";

	private float m_Ink = 0f;
	private float m_InkTarget = 0f;

	/// <summary>
	/// Starts washing the ink in (a_Show) or out.
	/// </summary>
	public void RunInk(bool a_Show)
	{
		m_InkTarget = a_Show ? m_InkShown : 0f;
	}

	protected override void Update()
	{
		base.Update();

		float ink = Step(m_Ink, m_InkTarget, m_InkShown, Time.deltaTime);
		if (ink != m_Ink)
		{
			m_Ink = ink;
			Shader.SetGlobalFloat(m_InkProperty, m_Ink);
		}
	}
}
