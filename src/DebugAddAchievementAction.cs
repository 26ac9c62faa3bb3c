/*
 * Debug display for one statistic: it shows the value on start and increments it on each action.
 */
using UnityEngine;
public class DebugAddAchievementAction : SingleAction
{
    
    [SerializeField]
    private TextMesh m_Text;

    [SerializeField]
    private StatisticEnum m_Stat = StatisticEnum.STAT_ASTEROIDS_BROKEN;

    protected override void Start()
    {
        base.Start();

        // Can't get stat info until achievements are loaded
        DeepSingleton<Achievements>.Instance.LoadFromCloud();

        // The read follows the cloud load, and the text is shown as "value = " followed by the
        // number.
        m_Text.text = "value = " + DeepSingleton<Achievements>.Instance.ReadStatistic(m_Stat).ToString();
    }

    public override void OnAction()
    {
        base.OnAction();

        // Shows what IncrementStatistic returns under the "new =" label.
        m_Text.text = "new = " + DeepSingleton<Achievements>.Instance.IncrementStatistic(m_Stat).ToString();
    }
}
