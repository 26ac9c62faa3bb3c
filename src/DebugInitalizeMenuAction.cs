/*
 * When the action fires, it calls Initialize on the MainMenu component of the same GameObject.
 */
using UnityEngine;

public class DebugInitalizeMenuAction : SingleAction 
{
	public override void OnAction()
	{
		GetComponent<MainMenu>().Initialize();
	}
}
