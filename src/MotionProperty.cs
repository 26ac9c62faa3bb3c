/*
 * Sway scale and starfield particle speed that ShipMotion applies for one motion state.
 */
using System;
using UnityEngine;

[Serializable]
public class MotionProperty
{
	public MotionState m_MotionState;
	public Vector2 m_SwayScale = Vector2.one;
	public float m_ParticlesSpeed = 1;
}
