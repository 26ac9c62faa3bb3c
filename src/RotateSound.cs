/*
 * Plays a sound each time the angle from Helpers.GetAngle has moved more than m_AngleDelta from
 * the angle at the last play, then takes the current angle as the new reference.
 */
using UnityEngine;

public class RotateSound : MonoBehaviour
{
	[SerializeField] private SoundProperties m_Sound;
	[SerializeField] private float m_AngleDelta = 90.0f;

	private float m_LastAngle;

	private void Start()
	{
		m_LastAngle = Helpers.GetAngle(transform);
	}

	private void Update()
	{
		var angle = Helpers.GetAngle(transform);
		if(Mathf.Abs(angle - m_LastAngle) > m_AngleDelta)
		{
			m_Sound.Play(transform.position, Helpers.SoundOrigin(transform));

			m_LastAngle = angle;
		}
	}
}
