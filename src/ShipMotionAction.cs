public class ShipMotionAction : SingleAction
{
	public MotionState m_TargetState;

	public override void OnAction()
	{
		// Does nothing if the level has no ShipMotion.
		ShipMotion component = MonoSingleton<Level>.Instance.GetComponent<ShipMotion>();
		if ((bool)component)
		{
			component.State = m_TargetState;
		}
	}
}
