/*
 * Drives a companion character that follows the Albert character and helps finish useables that
 * require Identity.All. An Fsm moves between Wait and Follow, and Wait hands over to Useable once
 * Albert's own fill on the selected useable passes m_HelpThreshold. m_SelectedUseable links the
 * states: Follow sets it on arriving at a useable, Update mirrors Albert's hover on it each frame,
 * and ClearHold withdraws this character's percent, hover and ready from it. Movement goes through
 * PathBehaviour, with its active control turned off so this script picks the destinations.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// either waits, or goes to and sits at a desired useable specified by another character
/// </summary>
public class PercivalBehaviour : CharacterBehaviour
{
    /// <summary>
    /// Range of wait lengths in seconds, rolled by Dice.Random on each entry to StateWait.
    /// </summary>
    Vector2 m_WaitTime = new Vector2(3, 5);
    /// <summary>
    /// Seconds StateFollow allows before it gives up and returns to waiting.
    /// </summary>
    float m_StuckTimeout = 4;
    /// <summary>
    /// Seconds needed to fill this character's percent from 0 to 1 while helping.
    /// </summary>
    float m_UseTime = 0.6f;

    float m_Time;
	Fsm m_Fsm = new Fsm();
	Character m_Owner;
	PathBehaviour m_PathBehaviour;
	Useable m_TargetUseable;
	Useable m_SelectedUseable;

	Vector2 m_TargetPosition = Vector2.zero;
	float m_ArrivedDistance = 0.5f;
    /// <summary>
    /// Albert's popup percent above which helping starts and below which it stops.
    /// </summary>
    float m_HelpThreshold = 0.5f;

    protected override void Awake()
    {
        base.Awake();
        m_BehaviourType = BehaviourTypeEnum.MOVEMENT;
    }

    void Start ()
	{
		m_Owner = MonoSingleton<Level>.Instance.GetCharacter(Identity.Albert);
		m_PathBehaviour = GetComponent<PathBehaviour>();
		// Turns off PathBehaviour's active control, so only MoveTo calls choose where to go.
		m_PathBehaviour.ActiveControl = false;

		m_Fsm.Start(StateWait);
	}

	void Update()
	{
		m_Fsm.Update();

		// Mirrors Albert's hover: this character hovers the selected useable only while Albert
		// does, so both leave it together.
		if (m_SelectedUseable != null)
		{
			if (m_SelectedUseable.Hover.Contains(m_Owner) && !m_SelectedUseable.Hover.Contains(Character))
			{
				m_SelectedUseable.AddHover(Character);
			}
			else if (!m_SelectedUseable.Hover.Contains(m_Owner) && m_SelectedUseable.Hover.Contains(Character))
			{
				m_SelectedUseable.RemoveHover(Character);
			}
		}
	}

	Fsm.StateDelegate StateFollow(Fsm.Step a_Step)
	{
		if(a_Step == Fsm.Step.ENTER)
		{
			m_Time = 0;

			// player is holding the box
			if (m_TargetUseable != null)
			{
				// MoveTo records the target even when the character is already within range, so
				// the first UPDATE then counts as arrived.
				if (MoveTo(UseablePosition()))
				{
					Log("Percival moving to useable (" + m_TargetUseable.name + ").");
				}
			}
			// player is not holding the box, move to player
			else
			{
				if (MoveTo(m_Owner.transform.position))
				{
					Log("Percival moving to player.");
				}
			}
		}

		if (a_Step == Fsm.Step.UPDATE)
		{
			// is arrived to target
			if(Vector2.Distance(transform.position, m_TargetPosition) < m_ArrivedDistance)
			{
				// Only arriving at a useable selects it; arriving at Albert selects nothing.
				if(m_TargetUseable != null)
				{
					m_SelectedUseable = m_TargetUseable;

					Log("Percival at useable (" + m_SelectedUseable.name + ").");
				}

				return StateWait;
			}

			// is stuck, give up and go home
			m_Time += GameTime.delta;
			// m_Time counts up here but down in StateWait, so each ENTER resets it for its own
			// use.
			if(m_Time > m_StuckTimeout)
			{
				Log("Percival follow timeout.");

				return StateWait;
			}
		}

		return null;
	}

	Fsm.StateDelegate StateWait(Fsm.Step a_Step)
    {
        // Here m_Time is a countdown, and it only matters when Albert needs no help.
        if (a_Step == Fsm.Step.ENTER)
            m_Time = Dice.Random(m_WaitTime);
        else if (a_Step == Fsm.Step.UPDATE)
        {
            m_Time -= GameTime.delta;

            // Re-checked every frame, so Albert selecting an Identity.All useable interrupts the
            // wait at once.
            m_TargetUseable = IsNeededForUseable();

            // move, wait, or do
            if (m_TargetUseable != null)
            {
                bool isAtTarget = Vector2.Distance(UseablePosition(), transform.position) < m_ArrivedDistance;

                // need to move
                if (!isAtTarget || m_SelectedUseable == null)
                {
                    // Either not at the spot yet, or there but nothing is selected yet, because
                    // selection happens only on arrival in StateFollow.
                    return StateFollow;
                }
                // available to help complete box
                else if (isAtTarget && m_SelectedUseable != null)
                {
                    // Helps only once Albert has filled past the threshold. For example, with
                    // Albert at 0.6 this enters StateUseable; at 0.4 it keeps waiting.
                    if (m_SelectedUseable.Popup.GetPercent(m_Owner.m_Identity) > m_HelpThreshold)
                    {
                        return StateUseable;
                    }
                }
            }
            else
            {
                // When the wait runs out with nothing to help, any selection is dropped and the
                // character heads back toward Albert.
                if (m_Time <= 0)
                {
                    if (m_SelectedUseable != null)
                    {
                        ClearHold();

                        Log("Percival leaving useable (" + m_SelectedUseable.name + ").");
                    }

                    m_SelectedUseable = null;
                    m_TargetUseable = null;

                    return StateFollow;
                }
            }
        }

        return null;
    }

	Fsm.StateDelegate StateUseable(Fsm.Step a_Step)
	{
		if(a_Step == Fsm.Step.UPDATE)
		{
			// Fills by delta / m_UseTime each frame. With m_UseTime 0.6 and a delta of 0.016, that
			// adds about 0.027 per frame, so a full fill takes 0.6 s.
			float percent = m_SelectedUseable.Popup.GetPercent(Character.m_Identity) + GameTime.delta / m_UseTime;
			m_SelectedUseable.Popup.SetPercent(Character.m_Identity, percent);

			if(percent >= 1)
			{
				// Once the percent has reached 1, AddReady is called on every frame.
				m_SelectedUseable.AddReady(Character);
			}

			// If Albert drops under the threshold, help ends and this character's hold is cleared.
			if (m_SelectedUseable.Popup.GetPercent(m_Owner.m_Identity) < m_HelpThreshold)
			{
				ClearHold();
				return StateWait;
			}
		}

		return null;
	}

	// clears the hold on the useable
	public void ClearHold()
	{
        // if not already cleared
		if (m_SelectedUseable)
		{
			// Snaps the percent to 0 and withdraws hover and ready. m_SelectedUseable itself stays
			// set, so callers null it when needed.
			m_SelectedUseable.Popup.SetPercent(Character.m_Identity, 0, true);
			m_SelectedUseable.RemoveHover(Character);
			m_SelectedUseable.RemoveReady(Character);
		}
	}

	Vector2 UseablePosition()
	{
		// Prefers a move-to point whose identity matches this character, otherwise falls back to
		// the useable's selection point.
		var moveTo = m_TargetUseable.m_MoveTo.FirstOrDefault(m => Helpers.Match(m.m_Identity, Character.m_Identity));

		if (moveTo != null)
		{
			return moveTo.Position;
		}

		return m_TargetUseable.SelectionPoint.transform.position;
	}

	bool MoveTo(Vector2 a_Position)
	{
		m_TargetPosition = a_Position;

		// Returns false without pathing when the character is already within m_ArrivedDistance.
		if(Vector2.Distance(transform.position, m_TargetPosition) > m_ArrivedDistance)
        {
            m_PathBehaviour.MoveShortestPath(m_TargetPosition);
			return true;
		}

		return false;
	}


	// returns useable if Al has a box with identity all
	Useable IsNeededForUseable()
	{
		UseableBehaviour useableBehaviour = m_Owner.GetComponent<UseableBehaviour>();

		// Only counts when Albert has a UseableBehaviour with a selection whose required identity
		// is Identity.All.
		if (useableBehaviour && useableBehaviour.IsSelected && useableBehaviour.SelectedUseable.m_RequireIdentity == Identity.All)
			return useableBehaviour.SelectedUseable;

		return null;
	}

	void Log(string a_Message)
	{
		// Logs only when the character's debug flag is set.
		if(Character.m_DebugBehaviour)
		Debug.Log(a_Message, gameObject);
	}
}
