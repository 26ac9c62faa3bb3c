/*
 * Base for components that add modes to a Character: Character calls AssignObject and Enter when
 * it enables them, Leave after it disables them, and OnSpeech whenever it says a line.
 */
using System.Collections.Generic;
using UnityEngine;


public class CharacterBehaviour : MonoBehaviour
{
	protected BehaviourTypeEnum m_BehaviourType;
	protected Character m_Character;
	public BehaviourTypeEnum BehaviourType { get { return m_BehaviourType; } }
	public Character Character { get { return m_Character; } }
	/// <summary>
	/// Filter for DisableAllBehaviours that removes only movement behaviours.
	/// </summary>
	public static List<BehaviourTypeEnum> m_FilterMovement = new List<BehaviourTypeEnum> { BehaviourTypeEnum.MOVEMENT };


	// Methods
	protected virtual void Awake()
	{
		m_Character = GetComponent<Character>();
		if (m_Character == null)
			Debug.LogError("Character behaviour must be attached to a character!");
	}

	public virtual void AssignObject(GameObject a_AssignObject)
	{
	}

	public virtual bool OnHit (Hitbox a_Hitbox)
	{
		return true;
	}

	public virtual void OnSpeech()
	{
	}

	public virtual void Enter()
	{
	}

	public virtual void Leave()
	{
	}
}
