/*
 * Serializable line holding an audio clip, a text path and an identity filter. Get resolves the
 * path through the language singleton, or returns an empty string when none exists.
 */
using System;
using UnityEngine;

[Serializable]
public class SpeechLine
{
	[SerializeField]
	private AudioClip m_Audio;

	[SerializeField]
	private string m_PathId = string.Empty;

	[SerializeField]
	private Identity m_Identity = Identity.All;

	public string PathId
	{
		get
		{
			return this.m_PathId;
		}
	}

	public Identity Identity
	{
		get
		{
			return this.m_Identity;
		}
	}

	public AudioClip Audio
	{
		get
		{
			return this.m_Audio;
		}
	}

	public string Get()
	{
		if (DeepSingleton<Language>.Instantiated)
		{
			return DeepSingleton<Language>.Instance.Get(this.m_PathId);
		}
		return string.Empty;
	}
}
