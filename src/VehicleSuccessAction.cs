/*
 * When triggered, calls Success on the assigned VehicleEVA target.
 */
using UnityEngine;

public class VehicleSuccessAction : SingleAction
{
    public VehicleEVA m_Target;
    public override void OnAction()
    {
		m_Target.Success();
    }
}
