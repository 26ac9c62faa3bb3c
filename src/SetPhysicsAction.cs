/*
 * Collects Rigidbody2D components from a target object and from an explicit list. It then applies
 * each enabled setting to every collected body: velocity, angular velocity, kinematic or dynamic
 * body type, and collision detection mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetPhysicsAction : SingleAction
{
	public GameObject m_Target;

	/// <summary>
	/// When set, bodies on the target and all its descendants are collected; otherwise only the
	/// target's own body is taken, if it has one.
	/// </summary>
	public bool m_AllChildren;

	public List<Rigidbody2D> m_Targets = new List<Rigidbody2D>();

	public bool m_SetVelocity = true;

	public Vector2 m_Velocity = Vector2.zero;

	public bool m_UseSelf;

	public bool m_SetAngularVelocity = true;

	public float m_AngularVelocity;

	public bool m_IsKinematic = true;

	public bool m_SetKinematic;

	public bool m_SetCollision;

	public CollisionDetectionMode2D m_CollisionMode;

	public override void OnAction()
	{
		List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		if (m_Target)
		{
			if (m_AllChildren)
			{
				bodies.AddRange(new List<Rigidbody2D>(m_Target.GetComponentsInChildren<Rigidbody2D>()));
			}
			else
			{
				bodies.AddNotNull(m_Target.GetComponent<Rigidbody2D>());
			}
		}
		// The explicit list is always appended, so a body reached both ways receives the same
		// values twice.
		bodies.AddRange(m_Targets);
		if (m_SetVelocity)
		{
			bodies.ForEach(delegate (Rigidbody2D t)
			{
				t.velocity = m_Velocity;
			});
		}
		if (m_SetAngularVelocity)
		{
			bodies.ForEach(delegate (Rigidbody2D t)
			{
				t.angularVelocity = m_AngularVelocity;
			});
		}
		if (m_SetKinematic)
		{
			bodies.ForEach(delegate (Rigidbody2D t)
			{
				// m_IsKinematic only matters when m_SetKinematic is on; false switches bodies to
				// Dynamic.
				t.bodyType = (m_IsKinematic ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic);
			});
		}
		if (m_SetCollision)
		{
			bodies.ForEach(delegate (Rigidbody2D t)
			{
				t.collisionDetectionMode = m_CollisionMode;
			});
		}
	}
}
