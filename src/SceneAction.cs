/*
 * Loads a named scene after optionally stopping audio, disabling dire effects, clearing useable
 * persistence and switching the game region. OnAction does the cleanup and the region change, then
 * calls SwitchScene either directly or as the callback of a camera fade-out. SwitchScene cuts any
 * remaining sounds, loads the scene, and fades back in if a fade was used.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneAction : SingleAction
{
	public string m_SceneName = string.Empty;

	public GameRegion m_LoadToRegion;

	public bool m_FadeOut = true;

	public string m_EventOnFaded = string.Empty;

	public bool m_StopMusic;

	public bool m_StopSounds = true;

	public bool m_ClearDire;

	public bool m_ClearUseablePersistence;

	private Fade m_Fade;

	protected override void Start()
	{
		if (m_SceneName == string.Empty)
		{
			Debug.LogError("Scene should have a scene name.");
		}
		base.Start();
	}

	public override void OnAction()
	{
		if (m_StopSounds)
		{
			// Sounds fade over 0.8 seconds, and SwitchScene stops whatever is still playing when
			// the scene loads.
			DeepSingleton<SoundSystem>.Instance.Stop(SoundSystem.Sounds, 0.8f);
		}
		if (m_StopMusic)
		{
			DeepSingleton<SoundSystem>.Instance.Stop(SoundSystem.Music, 0.8f);
		}
		if (m_ClearDire)
		{
			DeepSingleton<DireEffects>.Instance.SetEffectEnabled(DireEffects.Type.All, false);
			MonoSingleton<CameraController>.Instance.PostMaterial.DisableKeyword("POST_FADE");
		}
		if (m_ClearUseablePersistence)
		{
			DeepSingleton<GameState>.Instance.UseableData.Clear();
			DeepSingleton<GameState>.Instance.SaveToPersistence();
		}
		// A region value of zero keeps the current region. Any other value requests default
		// character positions for the new region and reports the change to analytics.
		if (m_LoadToRegion != 0)
		{
			DeepSingleton<GameState>.Instance.DefaultCharacterPositions = true;
			DeepSingleton<GameState>.Instance.GameRegion = m_LoadToRegion;
			DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.STORY, StoryCategory.REGION), m_LoadToRegion.ToString());
		}
		if (m_FadeOut)
		{
			m_Fade = MonoSingleton<CameraController>.Instance.GetComponentInChildren<Fade>();
			m_Fade.FadeOut(SwitchScene);
		}
		else
		{
			SwitchScene();
		}
	}

	private void SwitchScene()
	{
		if (m_StopSounds && DeepSingleton<SoundSystem>.Instantiated)
		{
			DeepSingleton<SoundSystem>.Instance.Stop(SoundSystem.Sounds, 0f);
		}
		SceneManager.LoadScene(m_SceneName);
		// m_Fade stays null until a fade-out has been started, so a switch without fading skips
		// the fade-in.
		if (m_Fade)
		{
			m_Fade.FadeIn();
		}
	}
}
