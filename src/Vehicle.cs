/*
 * Seats characters in a vehicle and drives a small state machine. A character takes the first free
 * seat whose identity matches, which marks the vehicle occupied and refills fuel. When the last
 * seat empties the machine is asked for StateWaiting, which hands back StateDriving once someone
 * sits again. StateDriving updates the velocity warning and the thrust effect, and AllowInput is
 * true only while driving.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class VehicleSeat
{
	[HideInInspector] public Character m_Occupied = null;
	public bool m_ControlsRotation = true;
	public bool m_ControlsMovement = true;
	public float m_IdleFactor = 0f;
	public Identity m_Identity = Identity.All;
	public Transform m_Transform = null;
}

public class Vehicle : MonoBehaviour
{
	// public
	public float m_RotateObjectSpeed = 1f;
	public float m_RotateObjectThrustSpeed = 1f;
	public float m_RotateSpeed = 0.1f;
	public float m_MoveSpeed = 0.4f;
	public Vector2 m_MoveDirection = Vector2.up;
	public Vector2 m_AngleRange = Vector2.zero;
	public GameObject m_MoveEffect = null;
	public Transform m_RotateObject = null;
	public bool m_RestrictAngle = false;
    public bool m_DamageOnVelocity = false;
    public float m_VelocityIndicatorScale = 1f;
	[Tooltip("In range 0-1")]
    public float m_VelocityWarningLevel = 0.6f;
	public IProgressBar m_VelocityIndicator = null;
	public GameObject m_VelocityWarning = null;
	public float m_FuelTime = 5f;
	public float m_FuelWarningLevel = 0.1f;
	public IProgressBar m_FuelIndicator = null;
	public GameObject m_FuelWarning = null;
	public List<VehicleSeat> m_Seats = new List<VehicleSeat>();
	[Tooltip("Parent characters to this when leaving vehicle.")]
    public Transform m_Boarding = null;
	public List<GameObject> m_EnableWhenOccupied = new List<GameObject>();
	public bool m_ShowHelmets = false;
	public bool m_HideHelmets = false;
	public Separation m_SharedControls = Separation.Individual;

	// protected
	protected Fsm m_Fsm = new Fsm();
	private float m_FuelRemaining = 0f;
	protected bool m_IsVelocityWarning = false;

	// private
	private bool m_Occupied = false;

	// properties
	public bool PlayThrust { get; set; }
	public virtual bool AllowInput 
	{ 
		get { return m_Fsm.IsInState(StateDriving); } 
	}
	public float FuelRemaining 
	{
		get
		{
			return m_FuelRemaining;
		}
		set
		{
			m_FuelRemaining = value;
			if(m_FuelIndicator && m_FuelTime > 0f)
			{
				// The bar shows the fraction left. With m_FuelTime 5 and 0.4 remaining, f is 0.08,
				// below the default warning level 0.1, so the warning shows. A zero m_FuelTime
				// skips the indicator.
				float f = m_FuelRemaining / m_FuelTime;
				m_FuelIndicator.SetValue(f, false);
				if(m_FuelWarning)
				{
					m_FuelWarning.SetActiveT(f < m_FuelWarningLevel); 
				}
			}
		} 
	}
	public bool IsFuelRemaining
	{
		get
		{
			// Return true if some fuel remaining, or no indicator. Otherwise, false.
			return !(m_FuelIndicator && m_FuelRemaining <= 0f);
		}
	}
	protected bool IsOccupied { get { return m_Occupied; } }

	protected virtual void Start()
	{
		m_Fsm.Start(StateDriving);
	}

	public void Seat(Character a_Character)
	{
		// Seats are checked in list order. When no seat matches, or every matching seat is taken,
		// nothing changes.
		VehicleSeat seat = m_Seats.FirstOrDefault(s => Helpers.Match(s.m_Identity, a_Character.m_Identity) && s.m_Occupied == null);
		if(seat != null)
		{
			a_Character.transform.parent = seat.m_Transform;
			seat.m_Occupied = a_Character;
			a_Character.AnimIdleFactor = seat.m_IdleFactor;
			a_Character.transform.localPosition = Vector3.zero;
			m_Occupied = true;

			// Each seating refills the fuel to m_FuelTime.
			FuelRemaining = m_FuelTime;

			m_EnableWhenOccupied.ForEach(o => o.SetActiveT(true));

			if(m_ShowHelmets) a_Character.Helmet = true;
		}
	}

	public void UnSeat(Character a_Character)
	{
		VehicleSeat seat = m_Seats.FirstOrDefault(s => s.m_Occupied == a_Character);
		if(seat != null)
		{
			seat.m_Occupied = null;
			a_Character.AnimIdleFactor = 0f;
			a_Character.transform.parent = m_Boarding.transform;
			if(m_HideHelmets) a_Character.Helmet = false;
		}
		// This runs even when the character held no seat, so any call made while every seat is
		// empty switches off the occupied objects and requests StateWaiting.
		if(m_Seats.TrueForAll(s => s.m_Occupied == null))
		{
			m_EnableWhenOccupied.ForEach(o => o.SetActiveT(false));
			m_Occupied = false;
			m_Fsm.RequestState(StateWaiting);
		}
	}

	public bool ControlsMovement(Identity a_Identity)
	{
		// Checks the seat setup only, not whether that seat is occupied.
		return m_Seats.Exists(s => Helpers.Match(s.m_Identity, a_Identity) && s.m_ControlsMovement);
	}

	public bool ControlsRotation(Identity a_Identity)
	{
		return m_Seats.Exists(s => Helpers.Match(s.m_Identity, a_Identity) && s.m_ControlsRotation);
	}

	protected virtual void Update()
	{
		m_Fsm.Update();
	}

	protected virtual Fsm.StateDelegate StateWaiting(Fsm.Step a_Step)
	{
		// Waiting until someone is sitting.
		if(a_Step == Fsm.Step.UPDATE)
		{
			if(IsOccupied) return StateDriving;
		}
		return null;
	}

	protected virtual Fsm.StateDelegate StateDriving(Fsm.Step a_Step)
	{
		// Occupied
		if(a_Step == Fsm.Step.UPDATE)
		{
			// Velocity warning
			Rigidbody2D r = GetComponent<Rigidbody2D>();
			if(m_DamageOnVelocity && r)
			{
				// The indicator gets speed times m_VelocityIndicatorScale. At speed 2 and scale
				// 0.5, f is 1, above 0.6, so the warning is raised; VehicleLanding reads
				// m_IsVelocityWarning for damage.
				float f = r.velocity.magnitude * m_VelocityIndicatorScale;
				m_IsVelocityWarning = f > m_VelocityWarningLevel;
				if(m_VelocityIndicator)
				{
					m_VelocityIndicator.SetValue(f, false);
				}
				if(m_VelocityWarning)
				{
					m_VelocityWarning.SetActiveT(m_IsVelocityWarning); 
				}
			}
			else
			{
				// Without damage on velocity or a body, the warning is never left raised.
				m_IsVelocityWarning = false;
			}

			// Move Effect
			if(m_MoveEffect)
			{
				// PlayThrust acts as a one-update request: it is cleared after being shown, so the
				// effect stays on only while something keeps setting it between updates.
				m_MoveEffect.SetActiveT(PlayThrust);
				PlayThrust = false;
			}
		}
		// Leave
		else if(a_Step == Fsm.Step.EXIT)
		{
			// Clearing here keeps a stale request from lighting the effect on the next entry.
			PlayThrust = false;
			if(m_MoveEffect)
			{
				m_MoveEffect.SetActiveT(false);
			}
		}

		return null;
	}
}
