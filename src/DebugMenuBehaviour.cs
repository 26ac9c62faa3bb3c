/*
 * Polls debug keys while the interface's debug menu is on: Home opens the DebugMenu micro, F5 and
 * F6 save and load persistence, PageDown moves to the next language, and End swaps controls.
 */
using System.Collections.Generic;
using UnityEngine;


public class DebugMenuBehaviour : CharacterBehaviour
{
	void Update()
	{
		if (Interface.Instance.DebugMenuEnabled)
		{
			if (Input.GetKeyDown(KeyCode.Home))
			{
				Character.Say(null);
				Character.AddBehaviour<MicroBehaviour>();
				MicroLoader.Instance.Load("DebugMenu", (Micro a_Micro) =>
				{
					a_Micro.Show(new List<Character>() { Character }, default(Vector2));
				}, (UsedState a_EndState) =>
				{
					// When the micro ends, every behaviour is disabled and the last saved set is
					// restored.
					Character.DisableAllBehaviours();
					Character.RestoreBehaviours();
				});
			}
			if (Input.GetKeyDown(KeyCode.F5))
			{
				GameState.Instance.SaveToPersistence();
			}
			else if (Input.GetKeyDown(KeyCode.F6))
			{
				GameState.Instance.LoadFromPersistence(string.Empty);
			}

			if (Input.GetKeyDown(KeyCode.PageDown))
			{
				Language.Instance.SetNextLanguage();
			}

			if (Input.GetKeyDown(KeyCode.End))
				Controls.Instance.Swap();
		}
	}
}
