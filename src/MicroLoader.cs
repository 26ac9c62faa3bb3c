using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens micro-game scenes on top of the level. Load adds the scene, hands its Micro to
/// a_OnLoaded, and when the micro ends calls a_OnFinished and destroys the micro's objects.
/// </summary>
public class MicroLoader : SceneSingleton<MicroLoader>
{
	/// <summary>
	/// Loads a_SceneName additively. The scene is added at the end of the frame, so its Micro is
	/// looked for from the next frame on. A scene that brings no Micro logs an error and finishes
	/// with Cancel, so callers still restore their characters.
	/// </summary>
	public void Load(string a_SceneName, Action<Micro> a_OnLoaded, Action<UsedState> a_OnFinished)
	{
		// Micros already open are remembered so the new one is told apart from them.
		List<Micro> existing = new List<Micro>(FindObjectsOfType<Micro>());
		SceneManager.LoadScene(a_SceneName, LoadSceneMode.Additive);
		StartCoroutine(WaitForMicro(a_SceneName, existing, a_OnLoaded, a_OnFinished));
	}

	private IEnumerator WaitForMicro(string a_SceneName, List<Micro> a_Existing, Action<Micro> a_OnLoaded, Action<UsedState> a_OnFinished)
	{
		// Frames to wait for the loaded scene's Micro before giving up.
		const int loadFrames = 10;
		Micro micro = null;
		for (int frame = 0; frame < loadFrames && micro == null; ++frame)
		{
			yield return null;
			foreach (Micro candidate in FindObjectsOfType<Micro>())
			{
				if (!a_Existing.Contains(candidate))
				{
					micro = candidate;
					break;
				}
			}
		}

		if (micro == null)
		{
			Debug.LogError("MicroLoader : scene " + a_SceneName + " has no Micro.");
			if (a_OnFinished != null)
			{
				a_OnFinished(UsedState.Cancel);
			}
			yield break;
		}

		Action<UsedState> finished = null;
		finished = (UsedState a_State) =>
		{
			micro.OnFinished -= finished;
			if (a_OnFinished != null)
			{
				a_OnFinished(a_State);
			}
			Close(micro);
		};
		micro.OnFinished += finished;

		if (a_OnLoaded != null)
		{
			a_OnLoaded(micro);
		}
	}

	/// <summary>
	/// Destroys the top object of the micro's hierarchy, which holds the whole micro scene.
	/// </summary>
	private void Close(Micro a_Micro)
	{
		if (a_Micro == null)
		{
			return;
		}
		Transform root = a_Micro.transform;
		while (root.parent != null)
		{
			root = root.parent;
		}
		Destroy(root.gameObject);
	}
}
