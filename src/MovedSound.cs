/*
 * Plays a sound while the object moves and fades it out once the object has stayed still. Motion
 * is judged by how far the object shifts between frames, not by its speed.
 */
using UnityEngine;

public class MovedSound : MonoBehaviour
{
	[SerializeField] private SoundProperties m_Sound;
	[SerializeField] private float m_StartThreshold = 0.1f;
	[SerializeField] private float m_StopThreshold = 0;
	[SerializeField] private float m_StopTimeThreshold = 0.1f; // How long the object has to be stopped to stop the sound.
	[SerializeField] private float m_StopFade = 0.2f;

	private SoundSource m_Source;
	private Vector2 m_Position = Vector2.zero; // Since we are only detecting diff, initialize to zero to trigger the first time.
	private Vector2 m_Direction = Vector2.zero;
	private float m_StoppedTime = 0;


	private void Awake()
	{
		m_Position = transform.position;
	}

	/// <summary>
	/// Counts frames, not seconds: the first five Update calls do nothing.
	/// </summary>
	private float m_WaitTicks = 5f;
	private void Update()
	{
		if (m_WaitTicks > 0)
		{
			m_WaitTicks -= 1;
			return;
		}
		Vector2 direction = m_Position - (Vector2)transform.position;
		var distance = direction.magnitude;
		// Moving more than m_StartThreshold in one frame starts the sound; if Play refuses, the
		// source stays null and the next moving frame tries again.
		if (distance > m_StartThreshold && m_Source == null)
		{
			m_Source = m_Sound.Play(transform.position, Helpers.SoundOrigin(transform));
		}
		else if (distance <= m_StopThreshold && m_Source && m_StoppedTime <= 0)
		{
			// Stopping needs a frame at or under m_StopThreshold after m_StoppedTime has run out;
			// with a 0.1 timer and 0.02-second frames, about five still frames pass before the
			// fade begins.
			m_Source.Stop(m_StopFade);
			m_Source = null;
		}
		else if (distance > m_StopThreshold)
		{
			// Any frame above m_StopThreshold resets the stop timer.
			m_StoppedTime = m_StopTimeThreshold;
		}

		m_StoppedTime -= GameTime.delta;
		m_Position = transform.position;
		m_Direction = direction;
	}

	private void OnDisable()
	{
		if (m_Source)
		{
			m_Source.Stop(0.2f);
			m_Source = null;
		}
	}
}
