/*
 * Saves game state when a region is set, then quits the application.
 */
using UnityEngine;

public class QuitAction : SingleAction
{
	public override void OnAction()
	{
		if (DeepSingleton<GameState>.Instance.GameRegion != 0)
		{
			DeepSingleton<GameState>.Instance.SaveToPersistence();
		}
		Application.Quit();
	}
}
