/*
 * Runs a timed ship intro whose clock lives in GameState.ShipIntroTime, so it can begin from a
 * stored nonzero time. OnAction starts it and marks a persistence key. Each Update then advances
 * the clock and fires events when the clock crosses their thresholds: speeches in both modes, and
 * in singleplayer a balloon ride that carries Identity.Baxter to the mid point before the balloons
 * continue alone to the end point. EndCutscene stops and resets the clock, clears the key, and
 * sends the finished event.
 */
using UnityEngine;

public class ShipIntroCutsceneAction : SingleAction
{
	private bool m_Debug;

	[Header("All")]
	[SerializeField]
	private SpeechProperties m_Speech;

	[SerializeField]
	private GameObject m_FinishedTarget;

	[Header("Coop")]
	[SerializeField]
	private float m_Speech1Time;

	[SerializeField]
	private float m_Speech2Time;

	[Header("Singleplayer")]
	[SerializeField]
	private GameObject m_Balloons;

	[SerializeField]
	private GameObject m_BalloonsAttach;

	[SerializeField]
	private Transform m_BalloonsStart;

	[SerializeField]
	private Transform m_BalloonsMid;

	[SerializeField]
	private Transform m_BalloonsEnd;

	[SerializeField]
	private float m_BallonsDepositTime;

	[SerializeField]
	private float m_BallonsEndTime;

	private bool m_Running;

	[SerializeField]
	private string m_FinishedEvent = "Action";

	[SerializeField]
	private string m_PersistenceKey = string.Empty;

	public override void OnAction()
	{
		base.OnAction();
		if (m_Debug)
		{
			Debug.Log("OnAction / Cutscene Start");
		}
		m_Running = true;
		float shipIntroTime = DeepSingleton<GameState>.Instance.ShipIntroTime;
		if (DeepSingleton<GameState>.Instance.Coop == CoopType.Singleplayer)
		{
			m_Balloons.SetActiveT(true);
			// The character is attached to the balloons only if the deposit time has not already
			// passed, which matters when starting from a stored time.
			if (shipIntroTime < m_BallonsDepositTime)
			{
				Character character = MonoSingleton<Level>.Instance.GetCharacter(Identity.Baxter);
				character.AddBehaviour("PercivalFloatBehaviour");
				character.transform.SetParent(m_BalloonsAttach.transform);
				character.transform.localPosition = Vector3.zero;
			}
		}
		// The persistence key is not set while the game state is loading.
		if (!DeepSingleton<GameState>.Instance.IsLoading)
		{
			DeepSingleton<GameState>.Instance.SetActionDataKey(m_PersistenceKey, true);
		}
	}

	protected override void Update()
	{
		base.Update();
		if (!m_Running)
		{
			return;
		}
		float timeBefore = DeepSingleton<GameState>.Instance.ShipIntroTime;
		DeepSingleton<GameState>.Instance.ShipIntroTime += GameTime.delta;
		float timeAfter = DeepSingleton<GameState>.Instance.ShipIntroTime;
		// Each threshold fires once, on the frame where the clock steps from below it to at or
		// above it. With m_Speech1Time 2, a step from 1.98 to 2.01 triggers it and later frames do
		// not.
		if (timeBefore < m_Speech1Time && timeAfter >= m_Speech1Time)
		{
			MonoSingleton<Level>.Instance.GetCharacter(Identity.Albert).Say(m_Speech, true);
			if (m_Debug)
			{
				Debug.Log("Speech1 " + timeAfter);
			}
		}
		// The second speech fires only in multiplayer, and its time is also the multiplayer end
		// point.
		if (timeBefore < m_Speech2Time && timeAfter >= m_Speech2Time && DeepSingleton<GameState>.Instance.Coop == CoopType.Multiplayer)
		{
			MonoSingleton<Level>.Instance.GetCharacter(Identity.Baxter).Say(m_Speech, true);
			if (m_Debug)
			{
				Debug.Log("Speech2 " + timeAfter);
			}
		}
		if (DeepSingleton<GameState>.Instance.Coop == CoopType.Singleplayer)
		{
			// At the deposit time the character leaves the balloons, drops its float behaviour,
			// and is reparented to the level.
			if (timeBefore < m_BallonsDepositTime && timeAfter >= m_BallonsDepositTime)
			{
				Character character = MonoSingleton<Level>.Instance.GetCharacter(Identity.Baxter);
				character.RemoveBehaviour("PercivalFloatBehaviour");
				character.transform.SetParent(MonoSingleton<Level>.Instance.transform);
			}
			if (timeAfter < m_BallonsDepositTime)
			{
				// The balloons follow a two-stage path. With deposit time 4 and end time 10, time
				// 2 places them halfway from start to mid, and time 7 places them halfway from mid
				// to end.
				float t = timeAfter / m_BallonsDepositTime;
				m_Balloons.transform.position = Vector3.Lerp(m_BalloonsStart.position, m_BalloonsMid.position, t);
			}
			else
			{
				float t = (timeAfter - m_BallonsDepositTime) / (m_BallonsEndTime - m_BallonsDepositTime);
				m_Balloons.transform.position = Vector3.Lerp(m_BalloonsMid.position, m_BalloonsEnd.position, t);
			}
		}
		// Singleplayer ends once past m_BallonsEndTime and multiplayer once past m_Speech2Time.
		// The second speech can fire in the same frame the cutscene ends.
		if (DeepSingleton<GameState>.Instance.Coop == CoopType.Singleplayer && timeAfter > m_BallonsEndTime)
		{
			EndCutscene();
		}
		else if (DeepSingleton<GameState>.Instance.Coop == CoopType.Multiplayer && timeAfter > m_Speech2Time)
		{
			EndCutscene();
		}
	}

	private void EndCutscene()
	{
		m_Running = false;
		if (m_Debug)
		{
			Debug.Log("EndCutscene");
		}
		m_Balloons.SetActiveT(false);
		// Resetting the shared clock lets a later run start from zero.
		DeepSingleton<GameState>.Instance.ShipIntroTime = 0f;
		DeepSingleton<GameState>.Instance.ClearActionDataKey(m_PersistenceKey);
		// The finished event goes to m_FinishedTarget, or to this object when none is set.
		Events.Send(base.gameObject, m_FinishedEvent, m_FinishedTarget ? m_FinishedTarget : base.gameObject);
	}
}
