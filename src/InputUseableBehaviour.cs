/*
 * Turns primary-button input into use of the selected useable through a state machine in which
 * each state returns the next state, or null to stay. A press in Idle goes to PopupTap, where a
 * release within m_TapTime describes the useable. A longer hold moves to PopupFill, which fills
 * the use meter over m_UseTime before PopupWait marks the character ready until the button is
 * released.
 */
using UnityEngine;
using StateDelegate = Fsm.StateDelegate;
using Step = Fsm.Step;


public class InputUseableBehaviour : UseableBehaviour
{
	/// <summary>
	/// Seconds the button has been held in the current state; reset on entering Tap and Fill.
	/// </summary>
	float m_HoldTime = 0;
	float m_TapTime = 0.25f;
	float m_UseTime = 0.8f;
	bool m_JustClosedSpeech = false;

	protected override StateDelegate StateIdle(Step a_Step)
	{
		if (a_Step == Step.UPDATE)
		{
			if (Character.Controller.Primary(Separation.Combined))
			{
				// Passes when the pointer is on the selected useable, when nothing is selected, or
				// when the pointer is outside the levels.
				if (Character.Controller.PointerInLevels &&
					(Character.m_Pointer.Target as Useable) == SelectedUseable || SelectedUseable == null ||
					!Character.Controller.PointerInLevels)
				{
					if (Character.IsSpeaking)
					{
						if (SelectedUseable != null)
						{
							m_IsDescription = SelectedUseable.Describe(Character);
							if (m_IsDescription == false)
								return StatePopupFill;
						}
						else
						{
							Character.Say(null);
							m_IsDescription = false;
							UpdateSelection();
							// Set when this press closed a bubble, so the tap that follows in
							// PopupTap does not open a description again.
							m_JustClosedSpeech = true;
						}
					}

					if (m_IsDescription == false && SelectedUseable && SelectedUseable.IsAvailable(Character.m_Identity))
						return StatePopupTap;
				}
			}
		}
		return null;
	}

	StateDelegate StatePopupTap(Step a_Step)
	{
		if (a_Step == Step.ENTER)
		{
			m_HoldTime = 0;
			SetUsePercent(0.0f, true);
		}
		else if (a_Step == Step.UPDATE)
		{
			m_HoldTime += GameTime.delta;
			bool isUp = Character.Controller.PrimaryUp(Separation.Combined);

			// Losing the selection ends the tap.
			if (SelectedUseable == false)
				return StateIdle;
			else if ((isUp && m_HoldTime < m_TapTime) || SelectedUseable.m_TalkOnly)
			{
				if (m_JustClosedSpeech == false)
					m_IsDescription = SelectedUseable.Describe(Character);
				return StateIdle;
			}
			else if (m_HoldTime > m_TapTime)
				return StatePopupFill;
			else if (isUp)
				return StateIdle;
		}
		else if (a_Step == Step.EXIT)
		{
			m_JustClosedSpeech = false;
		}

		return null;
	}

	StateDelegate StatePopupFill(Step a_Step)
	{
		if (a_Step == Step.ENTER)
		{
			m_HoldTime = 0;
		}
		else if (a_Step == Step.UPDATE)
		{
			if (Character.Controller.Primary(Separation.Combined))
			{
				m_HoldTime += GameTime.delta;
				// The meter fraction is hold time over m_UseTime; for example 0.4 s held gives
				// 0.5, and passing 0.8 s moves on to PopupWait.
				SetUsePercent(m_HoldTime / m_UseTime, false);
				if (m_HoldTime > m_UseTime)
					return StatePopupWait;
			}
			else if (Character.Controller.PrimaryUp(Separation.Combined))
				return StateIdle;
		}
		else if (a_Step == Step.EXIT)
		{
			SetUsePercent(0.0f, false);
		}
		return null;
	}

	StateDelegate StatePopupWait(Step a_Step)
	{
		if (a_Step == Step.ENTER)
		{
			SetUsePercent(1.0f, true);
			if (SelectedUseable && Character)
				SelectedUseable.AddReady(Character);
		}
		else if (a_Step == Step.UPDATE)
		{
			if (Character && Character.Controller.PrimaryUp(Separation.Combined))
				return StateIdle;
		}
		else if (a_Step == Step.EXIT)
		{
			SetUsePercent(0.0f, false);
			if (SelectedUseable && Character)
				SelectedUseable.RemoveReady(Character);
		}
		return null;
	}
}
