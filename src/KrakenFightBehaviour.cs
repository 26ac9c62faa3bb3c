/*
 * Puts a character into a floating, tethered fight pose driven by a KrakenFightSettings component,
 * while reusing the ActionResourceBehaviour base for action input. AssignObject reads the settings
 * from the assigned object, but hands the character's own child ActionResource to the base class,
 * so the two objects differ. Enter saves and disables the other behaviours, parents the character
 * to the tether end and sets the float umbrella value. Holding the action switches to the defend
 * value, and any action end returns to float.
 */
using UnityEngine;

public class KrakenFightBehaviour : ActionResourceBehaviour
{
	/// <summary>
	/// Reads the animation value rather than a flag, so it is also true while floating if the float
	/// and defend settings hold the same number.
	/// </summary>
	public bool IsDefending { get { return Character.AnimUmbrellaFactor == m_Settings.m_UmbrellaFactorDefend; } }

	KrakenFightSettings m_Settings;
	float m_FacingThreshold = 0.1f;

	public override void AssignObject(GameObject a_AssignObject)
	{
		m_Settings = a_AssignObject.GetComponent<KrakenFightSettings>();
		if (m_Settings == null)
			Debug.LogWarning("KrakenFightBehaviour needs FightKrakenSettings.");

		// Passing true lets an inactive ActionResource child be found as well.
		ActionResource action = Character.GetComponentInChildren<ActionResource>(true);
		base.AssignObject(action.gameObject);
	}

	public override void Enter()
	{
		base.Enter();

		// The removal runs before SaveBehaviours, so it happens before the behaviour set is saved.
		Character.RemoveBehaviour("ActionResourceBehaviour");
		Character.SaveBehaviours();
		Character.DisableAllBehaviours();

		Character.AnimIsFloating = true;
		Character.Helmet = m_Settings.m_Helmet;

		if (m_Settings.m_TeatherEnd)
		{
			Character.transform.parent = m_Settings.m_TeatherEnd;
			Character.transform.localPosition = m_Settings.m_TeatherOffset;
		}

		Character.m_Pointer.Visible = false;
		Character.AnimUmbrellaFactor = m_Settings.m_UmbrellaFactorFloat;
	}

	public override void Leave()
	{
		base.Leave();

		Character.AnimIsFloating   = false;
		Character.Helmet           = false;
		Character.DeleteItem();   // reset item
		Character.AnimUmbrellaFactor = m_Settings.m_UmbrellaFactorDefault;
		Character.m_Pointer.Visible = Character.Controller.PointerInLevels;
	}

	override protected void Update()
	{
		base.Update();

		// Movement
		Vector2 input = m_Character.Controller.Direction(Separation.Individual);
		UpdateMovement(input);
	}

	void UpdateMovement(Vector2 a_Input)
	{
		// Facing is cast to int and compared with the input's sign, e.g. x = -0.5 while facing
		// casts to 1 flips it; inputs within 0.1 of zero never flip, and m_LockFacing blocks
		// flipping entirely.
		if (Mathf.Abs(a_Input.x) > m_FacingThreshold && Mathf.Sign(a_Input.x) != (int)Character.Facing && !m_Settings.m_LockFacing)
		{
			Character.Facing = Helpers.Opposite(Character.Facing);
		}
	}

	public override void ActionStart(bool a_IsHold)
	{
		base.ActionStart(a_IsHold);

		if (a_IsHold)
		{
			Character.AnimUmbrellaFactor = m_Settings.m_UmbrellaFactorDefend;
		}
	}

	public override void ActionEnd(bool a_IsHold)
	{
		base.ActionEnd(a_IsHold);
		// Resets to float for both taps and holds, since a_IsHold is not checked here.
		Character.AnimUmbrellaFactor = m_Settings.m_UmbrellaFactorFloat;
	}
}
