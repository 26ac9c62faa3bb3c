/*
 * Settings menu actions: toggles show the sound and music states and follow SoundSystem change
 * events, while buttons flip sound, music and language or reset preferences.
 */
using UnityEngine;
using System;

/// <summary>
/// Shows On when the flag is set and Off otherwise; either object may be left unset.
/// </summary>
[Serializable]
public class DisplayOptionToggle
{
	public GameObject On = null;
	public GameObject Off = null;

	public void Set(bool a_On)
	{
		if (On != null)
			On.SetActiveT(a_On);
		if (Off != null)
			Off.SetActiveT(!a_On);
	}
}

public class SettingsMenuItem : OptionsMenuItem
{
	#region Fields
	[SerializeField] private DisplayOptionToggle m_SoundOption = null;
	[SerializeField] private DisplayOptionToggle m_MusicOption = null;
	[SerializeField] private SoundProperties m_MenuMusic = null;
	#endregion Fields

	#region Methods
	public override void Setup(Menu a_Menu, int a_Index)
	{
		base.Setup(a_Menu, a_Index);
		m_SoundOption.Set(Configuration.Instance.SoundEnabled);
		// Later changes from any source reach the toggle through this event, not through
		// ToggleSound.
		SoundSystem.Instance.OnSoundEnabledChange += (bool enabled) => 
		{
			m_SoundOption.Set(enabled);
		};
		m_MusicOption.Set(Configuration.Instance.MusicEnabled);
		SoundSystem.Instance.OnMusicEnabledChange += (bool enabled) => 
		{
			m_MusicOption.Set(enabled);
		};
	}

	public void ToggleSound()
	{
		SoundSystem.Instance.SoundEnabled = !SoundSystem.Instance.SoundEnabled;
	}

	public void ToggleMusic()
	{
		SoundSystem.Instance.MusicEnabled = !SoundSystem.Instance.MusicEnabled;
		// Turning music on stops whatever plays on the music channel and starts the menu music.
		if (SoundSystem.Instance.MusicEnabled)
		{
			SoundSystem.Instance.Stop(SoundSystem.Music, 0.5f);
			m_MenuMusic.Play(SoundOrigin.Unknown, 0.0f);
		}
	}

	public void NextLanguage()
	{
		Language.Instance.SetNextLanguage();
	}

	public void ResetPreferences()
	{
		Language.Instance.ResetLanguage();
		Configuration.Instance.ResetAll();
	}
	#endregion Methods
}
