/*
 * Increments the chosen achievement statistic by calling IncrementStatistic once per action.
 */
using UnityEngine;

public class IncrementStatAction : SingleAction
{
    [SerializeField]
    private StatisticEnum m_Statistic = StatisticEnum.INVALID;

    public override void OnAction()
    {
        base.OnAction();

        DeepSingleton<Achievements>.Instance.IncrementStatistic(m_Statistic);
    }
}
