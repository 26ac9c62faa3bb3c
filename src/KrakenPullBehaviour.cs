/*
 * Lets a character reel in the tether rope while steering the diver on its far end up or down.
 * Enter attaches the rope's start transform to the character's item attachment, and Leave hands it
 * back to the rope. Each frame, direction input becomes an up/down step that rewrites the
 * ConstantForce2D on the tether end; the rope is then shortened by pull presses or holds,
 * lengthened by drift otherwise, and clamped to the settings' rope distances. While IsRetract is
 * set, only the retract shortening runs.
 */
using UnityEngine;

public class KrakenPullBehaviour : CharacterBehaviour
{
	public bool IsRetract { get; set; }

	[Header("Events: SwordHit, HidePullHint, HideCatchHint")]
	KrakenFightSettings m_Settings = null;
	ConstantForce2D m_ConstantForce = null;

	float m_HoldTime              = 0f;
	float m_InputThreshold        = 0.4f;
	Vector2 m_InputValue          = Vector2.zero;

	protected override void Awake()
	{
		base.Awake();

		IsRetract = false;
	}

	public override void AssignObject(GameObject a_AssignObject)
	{
		base.AssignObject(a_AssignObject);
		m_Settings = a_AssignObject.GetComponent<KrakenFightSettings>();
		if (m_Settings == null)
			Debug.LogWarning("KrakenPullBehaviour needs FightKrakenSettings.");

		// The force is read from the tether end, so m_TeatherEnd must carry a ConstantForce2D.
		m_ConstantForce = m_Settings.m_TeatherEnd.GetComponent<ConstantForce2D>();
	}

	public override void Enter()
	{
		base.Enter();

		Character.SaveBehaviours();
		Character.DisableAllBehaviours();
		Character.RemoveResource();

		m_Settings.m_TeatherStart.parent = Character.m_ItemAttachment.transform;
		m_Settings.m_TeatherStart.localPosition = Vector3.zero;

		Character.m_Pointer.Visible = false;
	}

	public override void Leave()
	{
		Character.AnimIsTeather = false;
		Character.AnimMoveFactor = 0f;
		base.Leave();

		m_Settings.m_TeatherStart.parent = m_Settings.m_Teather.transform;
		m_Settings.m_TeatherStart.localPosition = Vector3.zero;

		Character.m_Pointer.Visible = Character.Controller.PointerInLevels;
	}

	void Update()
	{
		// In single player the direction comes from the other character's controller, while the
		// pull buttons below are still read from this character.
		Vector2 input = DeepSingleton<GameState>.Instance.CoopType == CoopType.Multiplayer ? Character.Controller.Direction(Separation.Individual) : MonoSingleton<Level>.Instance.GetCharacter(Helpers.Other(Character.m_Identity)).Controller.Direction(Separation.Individual);
		UpdateInput(input);
	}

	void UpdateInput(Vector2 a_Input)
	{
		if (IsRetract)
		{
			// Retracting skips the clamp at the end of this method, so the rope can shrink below
			// m_RopeDistances.x.
			m_Settings.m_Teather.Length -= m_Settings.m_RetractSpeed * GameTime.delta;
			return;
		}

		// Axis pointers latch a direction, while other pointer types build it up over time.
		if (Character.Controller.PointerType == InputPointerType.Axis)
			UpdateInputHold(a_Input);
		else
			UpdateInputThresholds(a_Input);

		float length = m_Settings.m_Teather.Length;

		// A press takes a fixed m_PullDistance off at once and sets the timer to 1, so a hold that
		// follows waits a second before replaying the animation.
		if (IsPullDown())
		{
			PlayPullAnimation();
			m_HoldTime = 1f;
			length -= m_Settings.m_PullDistance;
		}
		else if (IsPullHeld())
		{
			// While held, the animation replays about once per second and the rope shortens by
			// PullSpeed per second, e.g. 1.0 × 0.02 s = 0.02 per frame in single player.
			if (m_HoldTime <= 0f)
			{
				PlayPullAnimation();
				m_HoldTime = 1f;
			}
			m_HoldTime -= GameTime.delta;

			length -= m_Settings.PullSpeed * GameTime.delta;

		}
		else
		{
			// With no pull the rope pays out at m_DriftSpeed, 0.4 units per second by default.
			length += m_Settings.m_DriftSpeed * GameTime.delta;
		}

		m_Settings.m_Teather.Length = Mathf.Clamp(length, m_Settings.m_RopeDistances.x, m_Settings.m_RopeDistances.y);
	}

	bool IsPullDown()
	{
		return Character.Controller.PrimaryDown(Separation.Individual);
	}

	bool IsPullHeld()
	{
		return Character.Controller.Primary(Separation.Individual);
	}

	void PlayPullAnimation()
	{
		Events.Send(this, "HidePullHint", this);
		Character.m_Animator.SetTrigger("TriggerPull");

		if (m_Settings.m_PullSound)
			m_Settings.m_PullSound.Play(transform.position);
	}

	void UpdateInputHold(Vector2 a_Input)
	{
		// The stored direction is latched: centring the stick does not clear it, only pushing past
		// 0.4 the other way changes y. Stick up stores -1, which UpdateUpDown treats as moving up.
		if (a_Input.x > m_InputThreshold)
		{
			m_InputValue.x = 1f;
		}
		if (a_Input.y > m_InputThreshold)
		{
			m_InputValue.y = -1f;
		}
		else if (a_Input.y < -m_InputThreshold)
		{
			m_InputValue.y = 1f;
		}
		UpdateUpDown(Mathf.RoundToInt(m_InputValue.y));
	}

	void UpdateInputThresholds(Vector2 a_Input)
	{
		// Input is subtracted and accumulated per second, then clamped to ±0.8, so the direction
		// only rounds to ±1 after it passes 0.5; e.g. holding y = 1 for 0.6 s reaches -0.6 and
		// rounds to -1 (up). Releasing the stick leaves the value where it is.
		m_InputValue.y = Mathf.Clamp(m_InputValue.y - a_Input.y * GameTime.delta, -0.8f, 0.8f);
		m_InputValue.x = Mathf.Clamp(m_InputValue.x - a_Input.x * GameTime.delta, -0.8f, 0.8f);
		UpdateUpDown(Mathf.RoundToInt(m_InputValue.y));
	}

	void UpdateUpDown(int a_Direction)
	{
		// Keeps the current horizontal force and replaces only the vertical part, which stays zero
		// when there is no input.
		Vector2 force = new Vector2(m_ConstantForce.relativeForce.x, 0f);

		// Move diver up
		if (a_Direction == -1)
		{
			Character.AnimIsTeather = true;
			Character.AnimMoveFactor = m_Settings.m_MoveFactorUp;
			force.y = m_Settings.m_MoveSpeed.y;
		}
		// Move diver down
		else if (a_Direction == 1)
		{
			Character.AnimIsTeather = true;
			Character.AnimMoveFactor = m_Settings.m_MoveFactorDown;
			force.y = -m_Settings.m_MoveSpeed.y;
		}
		// No Input
		else
		{
			Character.AnimIsTeather = false;
			Character.AnimMoveFactor = 0f;
		}

		m_ConstantForce.relativeForce = force;
	}
}
