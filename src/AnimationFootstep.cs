/*
 * Plays a footstep sound chosen by the surface that PathBehaviour reports, from a list of surface
 * and sound pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FootstepSound
{
	public FootstepSurface m_Surface;
	public RandomSoundProperties m_Sound;
}

[RequireComponent(typeof(PathBehaviour))]
public class AnimationFootstep : MonoBehaviour
{
	public List<FootstepSound> m_Sounds = new List<FootstepSound>();
	private PathBehaviour m_PathBehaviour;

	private void Awake()
	{
		m_PathBehaviour = GetComponent<PathBehaviour>();
	}

	public void PlayFootstep()
	{
		var surface = m_PathBehaviour.Surface;

		// If a surface is listed twice, the first entry wins; a surface with no entry only logs a
		// warning.
		var sound = m_Sounds.Find(s => s.m_Surface == surface);

		if (sound != null)
		{
			sound.m_Sound.Play(transform.position);
		}
		else
		{
			Debug.LogWarning("Could not find footstep sound for surface " + surface);
		}
	}
}
