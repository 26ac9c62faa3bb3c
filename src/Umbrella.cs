/*
 * Umbrella item that opens while the action is held and attacks on a tap, updating character
 * animation values, sounds and hint counters.
 */
using UnityEngine;

public class Umbrella : ActionResource
{
	public GameObject m_Tip; // optional
	public Animator m_Animator;
	public int m_UmbrellaFactorOpen;
	public int m_UmbrellaFactorClosed;
	public SoundProperties m_OpenSound;
	public SoundProperties m_CloseSound;
	public SoundProperties m_AttackSound;
	[Range(0f, 1f)] public float m_ItemBlendWeightOpen;
	[Range(0f, 1f)] public float m_ItemBlendWeightClosed;

	private KrakenHints m_Hints;

	public Vector2 Tip
	{
		// Without a tip object, attacks originate from the umbrella's own position.
		get { return m_Tip ? m_Tip.transform.position : transform.position; }
	}

	private void Start()
	{
		// May stay null when no KrakenHints exists; later calls check it first.
		m_Hints = FindObjectOfType<KrakenHints>();

		if (m_Tip == null)
		{
			Debug.LogWarning("Umbrella has no tip.");
		}
	}

	protected override void AnimEvent(string a_Event)
	{
	 	// The this check catches an object Unity has already destroyed; only OnSwordAttack events
	 	// deal the attack.
	 	if (this && enabled && a_Event == "OnSwordAttack")
		{
			Level.Instance.Attack(Tip, Character.gameObject);
			if (m_AttackSound)
			{
				m_AttackSound.Play(transform.position, SoundOrigin.Level);
			}

			if (m_Hints)
			{
				m_Hints.CountAttack();
			}
		}
	}

	public override void ActionStart(bool a_IsHold)
	{
		// Holding opens the umbrella and counts a defend; a tap only fires the attack trigger, and
		// damage waits for the OnSwordAttack event in AnimEvent.
		if (a_IsHold)
		{
			m_Animator.SetBool("IsOpen", true);
			Character.AnimUmbrellaFactor = m_UmbrellaFactorOpen;
			Character.AnimItemBlendWeight = m_ItemBlendWeightOpen;

			if (m_OpenSound)
			{
				m_OpenSound.Play(transform.position, SoundOrigin.Level);
			}

			if (m_Hints)
			{
				m_Hints.CountDefend();
			}
		}
		else
		{
			Character.m_Animator.SetTrigger("TriggerUmbrellaAttack");
		}
	}

	public override void ActionEnd(bool a_IsHold)
	{
		// Releasing a tap changes nothing; only a hold release closes the umbrella and restores
		// the closed animation values.
		if (a_IsHold)
		{
			m_Animator.SetBool("IsOpen", false);
			Character.AnimUmbrellaFactor = m_UmbrellaFactorClosed;
			Character.AnimItemBlendWeight = m_ItemBlendWeightClosed;

			if (m_CloseSound)
			{
				m_CloseSound.Play(transform.position, SoundOrigin.Level);
			}
		}
	}
}
