/*
 * Optionally resets configuration and clears saved state, then launches a new instance of the
 * executable and quits this one.
 */
using UnityEngine;

public class RestartApplicationAction : SingleAction
{
	[SerializeField]
	private bool m_ResetConfiguration;

	public override void OnAction()
	{
		if (m_ResetConfiguration)
		{
			DeepSingleton<Configuration>.Instance.ResetAll();
			DeepSingleton<GameState>.Instance.ClearPersistence(false);
		}
		// The executable path is derived from the data folder, so "Game_Data" becomes "Game.exe".
		System.Diagnostics.Process.Start(Application.dataPath.Replace("_Data", ".exe"));
		Application.Quit();
	}
}
