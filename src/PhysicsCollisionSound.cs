using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class PhysicsCollisionSound : MonoBehaviour
{
	[SerializeField] private SoundProperties m_Sound;
	[SerializeField] private bool m_VolumeAttenuation = true;
	[SerializeField] private Vector2 m_VelocityRange = new Vector2(0.0f, 0.6f);

	// We need a rigidbody2d to get a collision event to not whine to the console
	// (*trigger collisions don't apply)
	private void OnCollisionEnter2D(Collision2D collision)
	{
		if (m_VolumeAttenuation)
		{
			// Example: with a range of 0 to 0.6, an impact at 0.3 plays at half the asset volume.
			var volume = Mathf.InverseLerp(m_VelocityRange.x, m_VelocityRange.y, collision.relativeVelocity.magnitude);
			var source = m_Sound.Play(transform.position, Helpers.SoundOrigin(transform));
			if(source)
			{
				source.SetVolume(m_Sound.Volume * volume);
			}
		}
		else
		{
			m_Sound.Play(transform.position);
		}
	}
}
