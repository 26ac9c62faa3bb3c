/*
 * A sound asset with one fixed clip; when it ends on its own rather than being stopped, it plays
 * m_Next with the same origin and no position.
 */
using UnityEngine;

[CreateAssetMenu]
public class SingleSoundProperties : SoundProperties
{
	[SerializeField] private AudioClip m_AudioClip;
	[SerializeField] private SoundProperties m_Next;

	public override AudioClip Clip
	{
		get
		{
			return m_AudioClip;
		}
	}
	public override void OnFinished(SoundSource a_Source, bool a_IsStop)
	{
		base.OnFinished(a_Source, a_IsStop);

		if (m_Next && !a_IsStop)
		{
			m_Next.Play(a_Source.Origin);
		}
	}
}
