/*
 * Enter snapshots and then disables every other behaviour; Leave disables anything added meanwhile
 * and restores the snapshot.
 */
using UnityEngine;
using UnityEngine.UI;


public class CutsceneBehaviour : CharacterBehaviour
{
	public override void Enter()
	{
		base.Enter();
		Character.SaveBehaviours();
		Character.DisableAllBehaviours();
	}

	public override void Leave()
	{
		base.Leave();
		Character.DisableAllBehaviours();
		Character.RestoreBehaviours();
	}
}
