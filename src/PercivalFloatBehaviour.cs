/*
 * On entry, saves and disables the character's other behaviours. From the seventh Update after
 * entry, each frame sets floating on and climbing off, since the counter starts at 5 and must drop
 * below zero. Leaving restores the behaviours and clears floating.
 */
using UnityEngine;

public class PercivalFloatBehaviour : CharacterBehaviour
{
	int m_FrameWait = -1;

	public override void Enter()
	{
		base.Enter();
		Character.SaveBehaviours();
		Character.DisableAllBehaviours();

		m_FrameWait = 5;
	}

	void Update()
	{
		if (m_FrameWait-- < 0)
		{
			Character.AnimIsFloating = true;
			Character.AnimIsClimb = false;
		}
	}

	public override void Leave()
	{
		base.Leave();

		Character.RestoreBehaviours();

		m_FrameWait = 5;

		Character.AnimIsFloating = false;
	}
}
