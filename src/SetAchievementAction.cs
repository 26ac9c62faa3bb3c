/*
 * Unlocks the configured achievement whenever the action fires.
 */
using UnityEngine;

public class SetAchievementAction : SingleAction
{
	[SerializeField]
	private AchievementEnum m_Achievement = AchievementEnum.INVALID;

	public override void OnAction()
	{
		base.OnAction();
		DeepSingleton<Achievements>.Instance.UnlockAchievement(m_Achievement);
	}
}
