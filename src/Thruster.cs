/*
 * Thruster keeps a firing flag, and SetFiring mirrors it onto particle emission and an optional
 * object. While firing, AngularThruster adds torque and LinearThruster adds a force along a local
 * direction each frame, scaled by GameTime.delta. VehicleResetPair switches one object between
 * physics and being pinned to a target pose.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class AngularThruster : Thruster
{
	void Update()
	{
		if (m_Firing)
		{
			m_RigidBody.AddTorque(m_Strength * GameTime.delta);
		}
	}
}

public class LinearThruster : Thruster
{
	public Vector2 m_Direction = Vector2.zero;

	void Update()
	{
		if (m_Firing)
		{
			// m_Direction is normalized and taken from local to world space. Applying it at this
			// transform's position lets an off-centre thruster also turn the body.
			Vector2 direction = transform.TransformDirection(m_Direction.normalized.ToVector3() * m_Strength * GameTime.delta);
			m_RigidBody.AddForceAtPosition(direction, transform.position);
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawLine(transform.position, transform.position + m_Direction.normalized.ToVector3());
	}
}

public class Thruster : MonoBehaviour
{
	public Rigidbody2D m_RigidBody = null;
	public float m_Strength = 0.0f;
	public ParticleSystem m_Particles = null;
	public GameObject m_Enable = null;

	protected bool m_Firing = false;

	protected void Start()
	{
		// Turns firing off so emission and the enabled object begin hidden.
		SetFiring(false);
	}

	public void SetFiring(bool firing)
	{
		m_Firing = firing;
		if (m_Particles)
		{
			var emission = m_Particles.emission;
			emission.enabled = m_Firing;
		}

		if (m_Enable)
		{
			Helpers.SetActiveT(m_Enable, m_Firing);
		}
	}

	private void Awake()
	{
		if(m_RigidBody == null)
		{
			m_RigidBody = GetComponent<Rigidbody2D>();
		}
	}
}

[System.Serializable]
public class VehicleResetPair
{
	public Transform m_Object = null;
	public Transform m_Target = null;

	public void SetPhysics(bool isPhysical)
	{
		Rigidbody2D rb = m_Object.GetComponent<Rigidbody2D>();
		if (isPhysical && rb)
		{
			Helpers.SetKinematic(rb, false);
		}
		else if (!isPhysical)
		{
			// Turning physics off snaps the transform first, then makes the body kinematic and
			// moves it too, so the rigidbody pose matches the target.
			m_Object.transform.position = m_Target.transform.position;
			m_Object.transform.rotation = m_Target.transform.rotation;

			if (rb)
			{
				Helpers.SetKinematic(rb, true);
				rb.MovePosition(m_Target.position);
				rb.MoveRotation(Helpers.GetAngle(m_Target));
			}
		}
	}
}
