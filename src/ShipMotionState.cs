using System;
using UnityEngine;

/// <summary>
/// The ship's saved motion state and position.
/// </summary>
[Serializable]
public class ShipMotionState
{
	public MotionState State = MotionState.FULL_SPEED;
	public Vector3 Position = Vector3.zero;
}
