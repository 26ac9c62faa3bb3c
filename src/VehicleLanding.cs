/*
 * A landing craft built on Vehicle. Each frame it counts down the hit cooldown and shows altitude
 * above the planet. Collisions while driving with the velocity warning raised show damage visuals
 * one by one and explode after the last. Resting slowly and upright on the named object long
 * enough requests the landed state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class VehicleLanding : Vehicle
{
	public List<GameObject> m_HitVisuals = new List<GameObject>();
	public float m_HitTimeout = 2.0f;
	public SoundProperties m_HitSound = null;
	public GameObject m_SendExplodeTarget = null;
	public string m_SendExplode = "Explode";

	public float m_LandedVelocity = 0.1f;
	public Vector3 m_LandedDirection = Vector3.up;
	public string m_LandedObjectName = "Mars";
	public GameObject m_SendLandedTarget = null;
	public string m_SendLanded = "Settle";
	public float m_LandedTimeout = 3.0f;

	public Mars m_Mars = null;

	public TextMesh m_AltitudeText = null;
	public float m_AltitudeMi;

	private int m_CurrentHit = 0;
	private float m_CurrentHitTimeout = 0.0f;
	private float m_CurrentLandedTimeout = 0.0f;

	protected override void Update()
	{
		base.Update();

		if (m_CurrentHitTimeout > 0.0f)
		{
			m_CurrentHitTimeout -= GameTime.delta;
		}

		// Takes the y distance from the planet's local y, divides by minus that y and scales it.
		// With local y -100, craft y 20 and m_AltitudeMi 50 this gives 1.2 × 50, shown as "60
		// mi."; negative results show 0.
		float altitude = (Mathf.Abs(transform.position.y - m_Mars.m_MarsTransform.transform.localPosition.y) / -m_Mars.m_MarsTransform.transform.localPosition.y);
		altitude *= m_AltitudeMi;
		m_AltitudeText.text = Mathf.FloorToInt(Mathf.Max(0.0f, altitude)).ToString() + " mi.";
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		// A new contact starts the landed timer again, so only one unbroken rest lands the craft.
		m_CurrentLandedTimeout = 0.0f;

		// A hit needs driving, a raised velocity warning and an expired cooldown. With three hit
		// visuals, the first three hits show them in turn, each starting an m_HitTimeout cooldown,
		// and the fourth explodes.
		if (AllowInput && m_IsVelocityWarning && m_CurrentHitTimeout <= 0.0f)
		{
			DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.MICRO, MicroCategory.DESCENT), "damage");

			// Warning: multiple collisions may occur each frame; this behavior assumes the first collision is the largest
			if (m_CurrentHit < m_HitVisuals.Count)
			{
				Helpers.SetActiveT(m_HitVisuals[m_CurrentHit], true);
				m_CurrentHit++;
				m_CurrentHitTimeout = m_HitTimeout;

				m_HitSound.Play(transform.position);
			}
			else
			{
				m_Fsm.RequestState(ExplodeState);
			}
		}
	}

	private void OnCollisionStay2D(Collision2D collision)
	{
		Rigidbody2D rb = GetComponent<Rigidbody2D>();
		// Requiring AllowInput stops this once the craft has exploded or landed.
		if (AllowInput && rb != null && collision != null && collision.collider != null && collision.collider.name.Contains(m_LandedObjectName))
		{
			if(rb.velocity.magnitude < m_LandedVelocity)
			{
				float dot = Vector3.Dot(transform.up, m_LandedDirection.normalized);
				// A dot above 0.9 means the craft's up is within about 26 degrees of
				// m_LandedDirection. A slow contact tilted more than that explodes instead, and
				// needs at least one hit visual.
				if (dot > 0.9f)
				{
					// The landed timer counts from the last new contact (see OnCollisionEnter2D).
					m_CurrentLandedTimeout += GameTime.delta;
					if (m_CurrentLandedTimeout > m_LandedTimeout)
					{
						m_Fsm.RequestState(LandedState);
					}
				}
				else
				{
					Helpers.SetActiveT(m_HitVisuals.Last(), true);
					m_Fsm.RequestState(ExplodeState);
				}
			}
		}
	}

	private Fsm.StateDelegate ExplodeState(Fsm.Step a_Step)
	{
		if (a_Step == Fsm.Step.ENTER)
		{
			Events.Send(gameObject, m_SendExplode, (m_SendExplodeTarget ? m_SendExplodeTarget : gameObject));
		}
		return null;
	}

	private Fsm.StateDelegate LandedState(Fsm.Step a_Step)
	{
		if (a_Step == Fsm.Step.ENTER)
		{
			Events.Send(gameObject, m_SendLanded, (m_SendLandedTarget ? m_SendLandedTarget : gameObject));
		}
		return null;
	}
}
