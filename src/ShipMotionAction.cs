/// <summary>
/// Sets the motion state on the level's ShipMotion component, if the level has one.
/// </summary>
public class ShipMotionAction : SingleAction
{
	public MotionState m_TargetState;

	public override void OnAction()
	{
		ShipMotion shipMotion = MonoSingleton<Level>.Instance.GetComponent<ShipMotion>();
		if (shipMotion)
		{
			shipMotion.State = m_TargetState;
		}
	}
}
