/*
 * Plays the sound whose asset name matches the name passed in; the first match wins, and a missing
 * name only logs a warning.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationSound : MonoBehaviour
{
	public List<SoundProperties> m_Sounds = new List<SoundProperties>();

	public void PlaySound(string a_Name)
	{
		var sound = m_Sounds.Find(s => s.name == a_Name);
		if (sound != null)
		{
			sound.Play(transform.position);
		}
		else
		{
			Debug.LogWarning("Could not find sound by name.", gameObject);
		}
	}
}
