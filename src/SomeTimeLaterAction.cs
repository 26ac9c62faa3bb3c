/*
 * Waits m_WaitTime seconds after the action fires, fades the camera out, then loads the scene
 * configured for the current game region and fades back in. The wait runs as a coroutine on this
 * component, so it stops if the component's object is disabled or destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SomeTimeLaterAction : SingleAction
{
	[SerializeField]
	private float m_WaitTime = 3f;

	[SerializeField]
	private string m_IntroductionScene = string.Empty;

	[SerializeField]
	private string m_ShipScene = string.Empty;

	[SerializeField]
	private string m_KrakenScene = string.Empty;

	[SerializeField]
	private string m_MarsScene = string.Empty;

	private Fade m_Fade;

	public override void OnAction()
	{
		base.OnAction();
		StartCoroutine(Wait());
	}

	private IEnumerator Wait()
	{
		// WaitForSeconds uses scaled time, so a zero time scale holds the wait.
		yield return new WaitForSeconds(m_WaitTime);
		m_Fade = MonoSingleton<CameraController>.Instance.GetComponentInChildren<Fade>();
		m_Fade.FadeOut(SwitchScene);
	}

	private void SwitchScene()
	{
		string sceneName = string.Empty;
		// A region with no case here leaves the scene name empty. That is logged as an error and
		// nothing is loaded.
		switch (DeepSingleton<GameState>.Instance.GameRegion)
		{
		case GameRegion.Introduction:
			sceneName = m_IntroductionScene;
			break;
		case GameRegion.Kraken:
			sceneName = m_KrakenScene;
			break;
		case GameRegion.Mars:
			sceneName = m_MarsScene;
			break;
		case GameRegion.Ship:
			sceneName = m_ShipScene;
			break;
		}
		if (sceneName != string.Empty)
		{
			DeepSingleton<SoundSystem>.Instance.Stop(SoundSystem.Sounds, 0f);
			SceneManager.LoadScene(sceneName);
			m_Fade.FadeIn();
		}
		else
		{
			Debug.LogError("SomeTimeLater event has no target game region!", base.gameObject);
		}
	}
}
