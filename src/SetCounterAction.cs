/// <summary>
/// Overwrites a referenced counter's count with a fixed value and refreshes its display.
/// </summary>
public class SetCounterAction : SingleAction
{
	public CounterAction m_CounterAction;

	public int m_SetToCount;

	public override void OnAction()
	{
		if (m_CounterAction)
		{
			m_CounterAction.m_Count = m_SetToCount;
			m_CounterAction.UpdateDisplay();
		}
	}
}
