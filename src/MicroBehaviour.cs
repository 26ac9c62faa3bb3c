/*
 * Hands a character's input to the Micro component on the assigned object: a back press requests a
 * cancel, and a primary press reports success while the Micro's m_Interaction is unset. Enter
 * saves and disables the other behaviours, and Leave hides the pointer before re-disabling
 * everything and restoring the saved set.
 */
using UnityEngine;

public class MicroBehaviour : CharacterBehaviour
{
	public Micro Micro { get { return m_Micro; } set { m_Micro = value; } }

	private Micro m_Micro = null;
	public float m_SearchRadius = 1f;

	Pointer Pointer { get { return m_Character.m_Pointer; } }

	public override void AssignObject(GameObject a_AssignObject)
	{
		base.AssignObject(a_AssignObject);

		// An assigned object without a Micro leaves any earlier Micro in place.
		if (a_AssignObject)
		{
			Micro micro = a_AssignObject.GetComponent<Micro>();
			if (micro)
			{
				Micro = micro;
			}
		}
	}

	public override void Enter()
	{
		base.Enter();
		Character.SaveBehaviours();
		Character.DisableAllBehaviours();
	}

	void Update()
	{
		// With no Micro assigned, this behaviour ignores all input.
		if (!m_Micro)
			return;

		if (m_Character.Controller.BackDown(Separation.Individual))
		{
			m_Micro.RequestCancel();
		}

		if (!m_Micro.m_Interaction)
		{
			if (m_Character.Controller.PrimaryDown(Separation.Individual))
			{
				m_Micro.OnAction(UsedState.Success);
			}
		}
	}

	public override void Leave()
	{
		base.Leave();

		if (Pointer)
		{
			Pointer.SetTarget(null, true);
			Helpers.SetActiveT(Pointer.gameObject, false);
		}

		Character.DisableAllBehaviours();
		Character.RestoreBehaviours();
	}
}
