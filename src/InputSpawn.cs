using UnityEngine;

public class InputSpawn : MonoBehaviour
{
	#region Fields
	[HideInInspector]
	public ControlsInput m_Input = null;
	public float m_WiggleScale = 1.0f;
	public AnimationCurve m_Wiggle = null;
	public SoundProperties m_DenySound = null;
	private float m_Time = 0.0f;
	/// <summary>
	/// Wiggles are refused for 2 seconds after start or WaitSettle.
	/// </summary>
	private float m_SettleTime = 2.0f;
	#endregion Fields
	
	#region Methods
	private void Start()
	{
		m_SettleTime = 2.0f;
	}
	
	private void Update()
	{
		if (m_SettleTime > 0)
			m_SettleTime -= GameTime.delta;
		if (m_Time > 0)
		{
			m_Time -= GameTime.delta;
			// Curve time runs from 0 to its last key's time as the remaining time falls; example:
			// last key at 0.5 with 0.2 left gives 0.3.
			float duration = m_Wiggle[m_Wiggle.length - 1].time;
			float wiggle = Mathf.Clamp(duration - m_Time, 0.0f, duration);
			// The first child moves, so the object needs at least one child.
			transform.GetChild(0).localPosition = Vector3.up * m_Wiggle.Evaluate(wiggle) * m_WiggleScale;
		}
	}
	
	public void WaitSettle()
	{
		m_SettleTime = 2.0f;
	}
	
	public void Wiggle()
	{
		// A new wiggle never interrupts a running one.
		if (m_Time <= 0.0f && m_SettleTime <= 0.0f)
		{
			// The wiggle lasts until the curve's last key; a curve without keys gives none.
			m_Time = m_Wiggle.length > 0 ? m_Wiggle[m_Wiggle.length - 1].time : 0.0f;
			if (m_DenySound)
				m_DenySound.Play(SoundOrigin.Micro, 0.0f);
		}
	}
	#endregion Methods
}
