/*
 * Drives a seated mining arm on a VehicleEVA. Stick input moves the arm target within a radius,
 * and pressing primary with the pickup circle over rocks on the "Mining" layer breaks big rocks,
 * picks up coal, or comments on other rocks; rock kinds are told apart only by substrings of
 * collider names. Broken big rocks spawn detritus and medium rocks, plus coal on every
 * m_DestroyTarget-th break, with the target growing by one each time coal drops. Carried coal that
 * reaches the drop collider is destroyed, refills the vehicle and sends the drop event, while
 * releasing it elsewhere returns it to physics.
 */
using System.Linq;
using UnityEngine;

public class MiningArmBehaviour : CharacterBehaviour
{
	VehicleEVA m_Vehicle   = null;

	float    m_Speed       = 2f;
	string   m_Layer       = "Mining";
	string   m_Break       = "RockBig_BYNAME";
	string   m_Hold        = "Coal_BYNAME";
	string   m_NotCoal     = "RockMedium_BYNAME";
	float    m_NotCoalTime = 0f;
	/// <summary>
	/// The first coal drops on the second big rock broken after Enter.
	/// </summary>
	int      m_DestroyStart = 2;

	Transform       m_RockParent       = null;
	GameObject      m_Holding          = null;
	int             m_DestroyTarget    = 0;
	int             m_DestroyCount     = 0;
	/// <summary>
	/// -1 means no coal has been picked up since Enter; any value at or above zero counts up toward
	/// the return hint.
	/// </summary>
	float           m_TimeSincePickup  = -1f;
	float           m_TimeToShowHint   = 6f;
	/// <summary>
	/// Not reset in Enter, so the return hint plays at most once per behaviour instance.
	/// </summary>
	bool            m_HasShownReturnHint = false;

	public override void AssignObject(GameObject a_AssignObject)
	{
		base.AssignObject(a_AssignObject);
		m_Vehicle = a_AssignObject.GetComponent<VehicleEVA>();
	}

	public override void Enter()
	{
		base.Enter();

		Character.SaveBehaviours();
		Character.DisableAllBehaviours();

		m_Vehicle.Seat(Character);

		m_DestroyCount = 0;
		m_DestroyTarget = m_DestroyStart;
		m_TimeSincePickup = -1f;
		m_CachedPointerVisible = Character.m_Pointer.Visible;
		Character.m_Pointer.Visible = false;
	}

	public override void Leave()
	{
		base.Leave();

		Character.RestoreBehaviours();
		m_Vehicle.UnSeat(Character);

		if (m_Holding)
		{
			Object.Destroy(m_Holding);
			m_Holding = null;
		}

		Character.m_Pointer.Icon = PointerIcon.Default;
		Character.m_Pointer.Visible = m_CachedPointerVisible;
	}

	void Update()
	{
		if (!m_Vehicle.AllowInput)
			return;

		// Arm Movement
		bool isDown  = Character.Controller.Primary(Separation.Individual);
		m_Vehicle.m_Pincers.SetBool("IsOpen", !isDown);

		Vector2 input   = Character.Controller.Direction(Separation.Individual);
		Vector2 target  = input * m_Vehicle.m_ArmTargetRadius;
		
		// The step is input magnitude × delta × m_Speed, e.g. a full stick at 0.02 s moves the
		// target 0.04 units per frame, and with no input it stays put.
		m_Vehicle.m_ArmTarget.localPosition = Vector2.MoveTowards(m_Vehicle.m_ArmTarget.localPosition, target, (input.magnitude * GameTime.delta) * m_Speed);
		m_Vehicle.m_ArmTarget.localPosition = Vector2.ClampMagnitude(m_Vehicle.m_ArmTarget.localPosition, m_Vehicle.m_ArmTargetRadius);

		// Actions
		bool action = Character.Controller.PrimaryDown(Separation.Individual);
		bool release = Character.Controller.PrimaryUp(Separation.Individual);

		if (action)
		{ 
			// Get all colliders w overlap, and then all the rocks in that
			if (!m_Holding)
			{
				Collider2D[] colliders = Physics2D.OverlapCircleAll(m_Vehicle.m_Pickup.transform.position, m_Vehicle.m_Pickup.radius, (1 << LayerMask.NameToLayer(m_Layer)));

				// Only the first collider of each kind is used, and big rocks take priority over
				// coal, which takes priority over other rocks.
				Collider2D big = colliders.FirstOrDefault(c => c.name.Contains(m_Break));
				Collider2D coal = colliders.FirstOrDefault(c => c.name.Contains(m_Hold));
				Collider2D notcoal = colliders.FirstOrDefault(c => c.name.Contains(m_NotCoal));

				if (big)
				{
					Events.Send(gameObject, "Break", big.gameObject);

					bool sendCoal = false;
					++m_DestroyCount;
					// With the target at 2, the first break gives no coal and the second does; the
					// count then restarts and the next coal needs 3 more breaks.
					if (m_DestroyCount >= m_DestroyTarget)
					{
						sendCoal = true;
						m_DestroyCount = 0;
						++m_DestroyTarget;
					}

					DeepSingleton<Achievements>.Instance.IncrementStatistic(StatisticEnum.STAT_ASTEROIDS_BROKEN);

					// Break big into detritus and medium rocks
					for (int i = 0, count = Dice.Range(1, 5); i < count; ++i)
					{
						SpawnRock(m_Vehicle.m_DetritusPrefab, big.transform.position);
					}

					// A coal break spawns two medium rocks instead of three, so the coal takes the
					// place of one.
					for (int i = 0; i < (sendCoal ? 2 : 3); ++i)
					{
						SpawnRock(m_Vehicle.m_MediumPrefab, big.transform.position);
					}

					if (sendCoal)
					{
						SpawnRock(m_Vehicle.m_CoalPrefab, big.transform.position);
					}
				}
				else if (coal)
				{
					// Pickup
					Helpers.SetKinematic(coal.GetComponent<Rigidbody2D>(), true);
					// The original parent is kept so a released chunk can go back under it.
					m_RockParent = coal.transform.parent;

					coal.transform.parent = m_Vehicle.m_Pickup.transform;
					coal.transform.localPosition = Vector3.zero;
					// Disabling the collider keeps the held chunk out of later pickup overlaps.
					coal.enabled = false;
					m_Holding = coal.gameObject;

					// Show Compass
					m_Vehicle.m_CompassVisuals.ForEach((c) => Helpers.SetActiveT(c, true));
					m_Vehicle.m_DropoffVisuals.ForEach((d) => Helpers.SetActiveT(d, true));

					// Every pickup restarts the timer, but the hint still fires only once per
					// instance.
					m_TimeSincePickup = 0f;
				}
				else if (notcoal && m_NotCoalTime <= 0f)
				{
					// Say not coal
					SayUsOrAlbert(m_Vehicle.m_NotCoal.m_Lines);

					// Timeout
					m_NotCoalTime = m_Vehicle.m_NotCoalTimeout;
				}
			}
		}

		if (m_NotCoalTime > 0f)
		{
			m_NotCoalTime -= GameTime.delta;
		}

		if (m_TimeSincePickup >= 0f)
		{
			float previousPickupTime = m_TimeSincePickup;
			m_TimeSincePickup += GameTime.delta;

			// Wait some time after last chunk pickup to show hint
			if (!m_HasShownReturnHint && previousPickupTime < m_TimeToShowHint && m_TimeSincePickup >= m_TimeToShowHint)
			{
				m_HasShownReturnHint = true;
				SayUsOrAlbert(m_Vehicle.m_BackToShip);
			}
		}

		// Drop off
		if (m_Holding && m_Vehicle.m_DropCollider.OverlapPoint(m_Holding.transform.position))
		{
			Object.Destroy(m_Holding);
			m_Holding = null;

			// Give oxygen
			m_Vehicle.Refill();

			Events.Send(gameObject, m_Vehicle.m_DropEvent, m_Vehicle.m_DropTarget);

			// Hide compass
			m_Vehicle.m_CompassVisuals.ForEach((c) => Helpers.SetActiveT(c, false));
			m_Vehicle.m_DropoffVisuals.ForEach((d) => Helpers.SetActiveT(d, false));

			if (m_Vehicle.m_DropoffSound)
			{
				m_Vehicle.m_DropoffSound.Play(SoundOrigin.Micro);
			}
		}
		else if (release && m_Holding)
		{
			// Drop back down
			Helpers.SetKinematic(m_Holding.GetComponent<Rigidbody2D>(), false);
			m_Holding.transform.parent = m_RockParent;
			m_Holding.GetComponent<Collider2D>().enabled = true;
			m_Holding = null;

			// Hide compass
			m_Vehicle.m_CompassVisuals.ForEach((c) => Helpers.SetActiveT(c, false));
			m_Vehicle.m_DropoffVisuals.ForEach((d) => Helpers.SetActiveT(d, false));
		}
	}

	/// <summary>
	/// Filled in Enter and written back to the pointer in Leave.
	/// </summary>
	private bool m_CachedPointerVisible = false;

	void SpawnRock(GameObject a_Prefab, Vector3 a_Position)
	{
		GameObject rock = Object.Instantiate(a_Prefab);
		rock.transform.position = a_Position;
		Helpers.SetAngle(rock.transform, Dice.Range(0, 360), false);
		// New rocks go under the vehicle's rock parent, not under the m_RockParent field saved at
		// pickup.
		rock.transform.parent = m_Vehicle.m_RockParent;
	}

	void SayUsOrAlbert(SpeechLines a_Speech)
	{
		// In multiplayer this character speaks; otherwise the line goes to the Albert character.
		if (DeepSingleton<GameState>.Instance.CoopType == CoopType.Multiplayer)
			Character.Say(a_Speech);
		else
			MonoSingleton<Level>.Instance.GetCharacter(Identity.Albert).Say(a_Speech);
	}
}
