/*
 * Sets a sound's volume from how fast the object moves, measured in world space or in
 * m_RelativeTo's local space. The displacement each frame is smoothed into m_Velocity and mapped
 * through m_VelocityRange to a volume. A single source is created when first needed, paused when
 * the volume drops to zero and resumed when it rises again.
 */
using UnityEngine;

public class MovementSound : MonoBehaviour
{
	[Header("Uses world if null.")]
	[SerializeField] private Transform m_RelativeTo;
	[SerializeField] private SoundProperties m_Sound;
	[SerializeField] private float m_Reactivity = 10f;
	[SerializeField] private Vector2 m_VelocityRange = Vector2.zero;

	private SoundSource m_Source;
	private Vector2 m_Position = Vector2.zero; // Since we are only detecting diff, initialize to zero to trigger the first time.
	private float m_InitialVolume = 1.0f;
	private float m_Velocity;

	private void Awake()
	{
		m_Position = GetPosition();
		m_InitialVolume = m_Sound.Volume;
	}

	private void Update()
	{
		var distance = (m_Position - GetPosition()).magnitude;
		// A jump of more than 2 units in one frame is treated as a teleport: the reference point
		// moves, but m_Velocity is left alone.
		if(distance > 2)
		{
			m_Position = GetPosition();
			return;
		}

		// Exponential smoothing with weight k = clamp01(delta × m_Reactivity). At a delta of 0.02
		// and reactivity 10, k is 0.2, so m_Velocity = 0.8 × old + 0.2 × displacement; the result
		// stays a distance per frame.
		m_Velocity = m_Velocity * Mathf.Clamp01(1.0f - GameTime.delta * m_Reactivity) + distance * Mathf.Clamp01(GameTime.delta * m_Reactivity);
		var volume = Mathf.InverseLerp(m_VelocityRange.x, m_VelocityRange.y, m_Velocity) * m_InitialVolume;
		if (volume > 0)
		{
			if (m_Source == null)
			{
				m_Source = m_Sound.Play(transform.position, Helpers.SoundOrigin(transform));
				if (m_Source != null)
				{
					m_Source.Pause();
				}
			}
			if (m_Source != null)
			{
				// UnPause resets a paused source's volume to the sound's own level, so SetVolume
				// has to come after it.
				m_Source.UnPause();
				m_Source.SetVolume(volume);
			}
		}
		else if (m_Source != null)
		{
			m_Source.Pause();
		}

		m_Position = GetPosition();
	}

	private Vector2 GetPosition()
	{
		if(m_RelativeTo)
		{
			return m_RelativeTo.InverseTransformPoint(transform.position);
		}
		return transform.position;
	}

	private void OnDisable()
	{
		// A paused source is kept for when the component is enabled again: Stop leaves it as is.
		if(m_Source != null && m_Source.IsPlaying)
		{
			m_Source.Stop(0.2f);
			m_Source = null;
		}
	}
}
