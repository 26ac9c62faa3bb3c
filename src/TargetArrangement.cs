/*
 * Copies each listed target's position, in this transform's space, and its angle onto the child at
 * the same index. Children or targets beyond the shorter count are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetArrangement : Arrangement
{
	public List<Transform> m_Targets = new List<Transform>();

	public override void Arrange(bool a_Snap = false)
	{
		for (int i = 0; i < Mathf.Min(this.transform.childCount, this.m_Targets.Count); i++)
		{
			Vector2 tipPosition = this.transform.InverseTransformPoint(this.m_Targets[i].position);
			this.SetPosition(i, tipPosition, a_Snap);
			Helpers.SetAngle(this.transform.GetChild(i), Helpers.GetAngle(this.m_Targets[i]), false);
		}
	}
}
