/*
 * Switches the ship between motion states. Setting State stores it in GameState, then tweens the
 * Sway scale and the simulation speed of every starfield particle system to the values of the
 * matching MotionProperty over m_TweenTime.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Sway))]
public class ShipMotion : MonoBehaviour
{
	public GameObject m_Starfield;
	public List<MotionProperty> m_MotionProperties = new List<MotionProperty>();
	public float m_TweenTime = 2f;
	private Sway m_Sway;

	public MotionState State
	{
		get
		{
			return DeepSingleton<GameState>.Instance.ShipMotion.State;
		}
		set
		{
			DeepSingleton<GameState>.Instance.ShipMotion.State = value;
			MotionProperty property = m_MotionProperties.Find(p => p.m_MotionState == value);
			// Cancelling first keeps an earlier state change's tween from fighting the new one on
			// the same object.
			LeanTween.cancel(m_Sway.gameObject);
			LeanTween.value(m_Sway.gameObject, OnSwaySpeedChange, m_Sway.m_Scale, property.m_SwayScale, m_TweenTime);
			var particleSystems = m_Starfield.GetComponentsInChildren<ParticleSystem>();
			foreach (var ps in particleSystems)
			{
				LeanTween.cancel(ps.gameObject);
				// Each particle system is passed as the update parameter, so one callback serves
				// all of them.
				LeanTween.value(ps.gameObject, OnParticleSpeedChange, ps.main.simulationSpeed, property.m_ParticlesSpeed, m_TweenTime).setOnUpdateParam(ps);
			}
		}
	}

	private void Start()
	{
		m_Sway = GetComponent<Sway>();
	}

	private void OnParticleSpeedChange(float a_Value, object a_Object)
	{
		var ps = (a_Object as ParticleSystem);
		// main is a struct, but it fronts the live system, so writing through this copy still
		// changes the particles.
		var main = ps.main;
		main.simulationSpeed = a_Value;
	}

	private void OnSwaySpeedChange(Vector3 a_Value)
	{
		m_Sway.m_Scale = a_Value;
	}
}
