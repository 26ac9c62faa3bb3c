/*
 * Adds m_Angle to the target's rotation each time the action fires. A missing target produces a
 * warning at Start and is skipped.
 */
using UnityEngine;

public class RotateAction : SingleAction
{
	public MonoBehaviour m_Target;

	public float m_Angle;

	protected override void Start()
	{
		if (m_Target == null)
		{
			Debug.LogWarning("RotateAction " + base.name + " has no target object");
		}
		base.Start();
	}

	public override void OnAction()
	{
		if (m_Target)
		{
			Helpers.AddAngle(m_Target.transform, m_Angle);
		}
	}
}
