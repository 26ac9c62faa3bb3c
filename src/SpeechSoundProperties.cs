/*
 * A speech sound whose clip is set at run time. Starting it ducks the SoundSystem's DuckOnSpeech
 * layers to m_DuckingLevel over m_DuckingTime, and finishing it, whether stopped or ended, undoes
 * the duck.
 */
using UnityEngine;

[CreateAssetMenu]
public class SpeechSoundProperties : SoundProperties
{
	[SerializeField] private AudioClip m_AudioClip;
	[SerializeField][Range(0, 1)] private float m_DuckingLevel = 0.5f;
	[SerializeField] private float m_DuckingTime = 0.5f;

	public override AudioClip Clip
	{
		get
		{
			return m_AudioClip;
		}
	}

	public void SetAudioClip(AudioClip a_AudioClip)
	{
		m_AudioClip = a_AudioClip;
	}

	public override SoundSource Play(SoundOrigin a_Origin = SoundOrigin.Unknown, float a_FadeTime = 0)
	{
		// Overriding this overload also covers positional plays, because the position overload
		// calls it.
		var source = base.Play(a_Origin, a_FadeTime);
		if(source)
		{
			DeepSingleton<SoundSystem>.Instance.Duck(SoundSystem.DuckOnSpeech, m_DuckingLevel, m_DuckingTime);
		}
		return source;
	}

	public override void OnFinished(SoundSource a_Source, bool a_IsStop)
	{
		// The duck is released before the base call marks the finish callback as run.
		DeepSingleton<SoundSystem>.Instance.UnDuck(SoundSystem.DuckOnSpeech, m_DuckingTime);
		base.OnFinished(a_Source, a_IsStop);
	}
}
