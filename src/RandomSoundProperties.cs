/*
 * A sound asset that draws a random clip from a list each time Clip is read, avoiding the previous
 * pick when there are two or more clips. Looping is done by replaying a new draw in the same
 * source after each natural finish, not by looping the AudioSource.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class RandomSoundProperties : SoundProperties
{
	private int m_ClipIndex = 0;
	[SerializeField] private List<AudioClip> m_AudioClips = new List<AudioClip>();

	public override AudioClip Clip
	{
		get
		{
			if (m_AudioClips.Count > 1)
			{
				// No repeat unless list is empty or one.
				int index = Dice.Range(0, m_AudioClips.Count);
				// Draws again until the index differs from the last pick; with at least two clips
				// another index exists, so the loop ends.
				while (index == m_ClipIndex)
				{
					index = Dice.Range(0, m_AudioClips.Count);
				}
				m_ClipIndex = index;
				return m_AudioClips[index];
			}
			else if (m_AudioClips.Count == 1)
			{
				return m_AudioClips[0];
			}
			return null;
		}
	}
	public override bool LoopAudioClip
	{
		get
		{
			return false;
		}
	}
	public override void OnFinished(SoundSource a_Source, bool a_IsStop)
	{
		base.OnFinished(a_Source, a_IsStop);

		if (m_Loop && !a_IsStop)
		{
			PlayInSourceContainer(a_Source);
		}
	}
}
