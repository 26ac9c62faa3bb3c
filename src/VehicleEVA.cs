/*
 * Runs a timed oxygen outing on top of Vehicle. It waits until occupied and a time bar exists.
 * Each driving update drains the bar over m_TotalSeconds and derives elapsed time from it, ramping
 * the vignette, fade, warning light and air-escape volume. An empty bar or Success fades to black,
 * resets the scene while black, fades back in, then sends the success or failure event and waits
 * again. Fade and vignette live on the camera's post material.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VehicleEVA : Vehicle
{
	public Transform m_ArmTarget = null;
	public Animator m_Pincers = null;
	public CircleCollider2D m_Pickup = null;
	public CircleCollider2D m_DropCollider = null;
	public SpeechProperties m_NotCoal = null;
	public float m_NotCoalTimeout = 60.0f;
	public SpeechProperties m_BackToShip = null;
	public SpeechProperties m_OneLeft = null;
	public SpeechProperties m_TwoLeft = null;
	public SpeechProperties m_ThreeLeft = null;
	public SoundProperties m_DropoffSound = null;
	public List<GameObject> m_DropoffVisuals = new List<GameObject>();
	public SoundProperties m_AirEscape = null;
	public Vector2 m_AirEscapeVolume = Vector2.zero;

	public Transform m_RockParent = null;
	public GameObject m_DetritusPrefab = null;
	public GameObject m_MediumPrefab = null;
	public GameObject m_CoalPrefab = null;

	public List<GameObject> m_CompassVisuals = new List<GameObject>();

	public IProgressBar m_TimeRemaining = null;
	public Texture2D m_VignetteTexture = null;
	public GameObject m_OxygenWarningLight = null;

	public List<VehicleResetPair> m_ResetPairs = new List<VehicleResetPair>();

	public float m_ArmTargetRadius = 1.0f;
	public float m_ShowRemainingSpeechAt = 6;
	public float m_OxygenShowBlackAt = 10.0f;
	public float m_OxygenShowVignetteAt = 25.0f;
	public float m_OxygenShowWarningAt = 40.0f;

	public float m_EndFadeTime = 1.0f;
	public string m_SuccessEvent = string.Empty;
	public string m_FailureEvent = string.Empty;
	public string m_ResetEvent = string.Empty;
	public string m_DropEvent = string.Empty;

	public float m_TotalSeconds = 0.0f;
	public GameObject m_UseableTarget = null;
	public GameObject m_ResetTarget = null;
	public GameObject m_DropTarget = null;
	public MiningGauges m_MiningGauges = null;

	public GameObject m_MoveHint = null;
	public float m_MoveHintTimeout = 10.0f;
	public float m_MoveDistanceThreshold = 2.0f;

	private bool m_SendSuccess = false;
	private Vector3 m_StartPosition = Vector3.zero;
	private float m_MoveHintTime = 0.0f;

	private SoundSource m_AirEscapeSource = null;

	public override bool AllowInput
	{
		get { return m_Fsm.IsInState(StateDriving); }
	}

	protected override void Start()
	{
		// Unlike the base, the outing begins in StateWaiting, so nothing drains until someone
		// sits.
		m_Fsm.Start(StateWaiting);
	}

	public void Success()
	{
		m_SendSuccess = true;
		m_Fsm.RequestState(StateResetFadeOut);
	}

	public void Refill()
	{
		Helpers.SetActiveT(m_OxygenWarningLight, false);
		m_TimeRemaining.SetValue(1);
	}

	protected override Fsm.StateDelegate StateWaiting(Fsm.Step a_Step)
	{
		if (a_Step == Fsm.Step.UPDATE)
		{
			// A time bar is also required because driving reads and writes it on every update.
			if (IsOccupied && m_TimeRemaining != null)
			{
				return StateDriving;
			}
		}
		return null;
	}
	
	protected override Fsm.StateDelegate StateDriving(Fsm.Step a_Step)
	{
		if (a_Step == Fsm.Step.ENTER)
		{
			m_ResetPairs.ForEach(r => r.SetPhysics(true));

			SetVignette(0);
			SetFade(0);
			Refill();

			m_StartPosition = transform.position;

			if (m_AirEscapeSource)
			{
				m_AirEscapeSource.Stop(0.0f);
			}
			m_AirEscapeSource = m_AirEscape.Play(SoundOrigin.Micro);
			if (m_AirEscapeSource)
			{
				m_AirEscapeSource.SetVolume(m_AirEscapeVolume.x);
			}
		}
		else if (a_Step == Fsm.Step.UPDATE)
		{
			// With m_TotalSeconds 60 and a delta of 0.5, the bar drops by about 0.0083. From 0.5,
			// elapsed time moves from 30 to 30.5 seconds.
			float liftAmount = (1.0f / m_TotalSeconds) * GameTime.delta;
			float previousTimer = (1.0f - m_TimeRemaining.GetValue()) * m_TotalSeconds;
			m_TimeRemaining.SetValue(m_TimeRemaining.GetValue() - liftAmount);

			// A bar reading 0 ends the run as a failure and starts the fade out.
			if (m_TimeRemaining.GetValue() == 0)
			{
				m_SendSuccess = false;
				return StateResetFadeOut;
			}
			else
			{
				float currentTimer = (1.0f - m_TimeRemaining.GetValue()) * m_TotalSeconds;

				// Each effect ramps linearly from its start time to the end. At 30.5 of 60 seconds
				// the vignette (from 25) is 5.5/35, about 0.16, and the black fade (from 10) is
				// 20.5/50, 0.41.
				float fadeScreen = currentTimer - m_OxygenShowVignetteAt;
				float fadeScale = Mathf.Clamp01(fadeScreen / (m_TotalSeconds- m_OxygenShowVignetteAt));
				SetVignette(fadeScale);

				fadeScreen = currentTimer - m_OxygenShowBlackAt;
				float fadeScreenValue = Mathf.Clamp01(fadeScreen / (m_TotalSeconds - m_OxygenShowBlackAt));
				SetFade(fadeScreenValue);

				Helpers.SetActiveT(m_OxygenWarningLight, currentTimer > m_OxygenShowWarningAt);

				if (m_AirEscapeSource)
				{
					// Volume goes from m_AirEscapeVolume.x at zero elapsed to .y at
					// m_TotalSeconds, so at 30.5 of 60 it is about halfway.
					float soundStep = Mathf.InverseLerp(0.0f, m_TotalSeconds, currentTimer);
					m_AirEscapeSource.SetVolume(Mathf.Lerp(m_AirEscapeVolume.x, m_AirEscapeVolume.y, soundStep));
				}

				// Fires only on the update where elapsed time crosses m_ShowRemainingSpeechAt, so
				// the line is said once per drain.
				if (previousTimer < m_ShowRemainingSpeechAt && currentTimer >= m_ShowRemainingSpeechAt)
				{
					// This is set up like this so the Dialogue Creator can add lines here.
					if (m_MiningGauges.GetRemaining() == 3)
					{
						MonoSingleton<Level>.Instance.GetCharacter(Identity.Albert).Say(m_ThreeLeft, false);
					}
					else if (m_MiningGauges.GetRemaining() == 2)
					{
						MonoSingleton<Level>.Instance.GetCharacter(Identity.Albert).Say(m_TwoLeft, false);
					}
					else if (m_MiningGauges.GetRemaining() == 1)
					{
						MonoSingleton<Level>.Instance.GetCharacter(Identity.Albert).Say(m_OneLeft, false);
					}
					else
					{
						Debug.LogError("Mining vehicle remaining hint found invalid coal remaining.", gameObject);
					}
				}
			}

			UpdateHints();
		}
		else if (a_Step == Fsm.Step.EXIT)
		{
			if (m_AirEscapeSource)
			{
				m_AirEscapeSource.Stop(1.0f);
				m_AirEscapeSource = null;
			}
		}

		// The base state still runs for every step, adding the velocity warning and thrust effect
		// handling.
		return base.StateDriving(a_Step);
	}

	private Fsm.StateDelegate StateResetFadeOut(Fsm.Step a_Step)
	{
		if (a_Step == Fsm.Step.UPDATE)
		{
			// Fade grows by delta over m_EndFadeTime from the material's current value. With
			// m_EndFadeTime 1 and a delta of 0.25, four updates reach black.
			float fade = GetFade() + (GameTime.delta / m_EndFadeTime);
			SetFade(fade);
			if (fade >= 1.0f)
			{
				return StateResetFadeIn;
			}
		}
		return null;
	}

	private Fsm.StateDelegate StateResetFadeIn(Fsm.Step a_Step)
	{
		if (a_Step == Fsm.Step.ENTER)
		{
			// The reset happens here, while the screen is black: visuals are cleared, oxygen
			// refilled, reset pairs pinned to their targets, characters turned right and the
			// camera moved.
			m_CompassVisuals.ForEach(c => Helpers.SetActiveT(c, false));
			m_DropoffVisuals.ForEach(d => Helpers.SetActiveT(d, false));

			Refill();

			// The vignette screen effect is on after a failure and off after a success.
			DeepSingleton<DireEffects>.Instance.SetEffectEnabled(DireEffects.Type.VignetteScreen, !m_SendSuccess);

			m_ResetPairs.ForEach(r => r.SetPhysics(false));

			MonoSingleton<Level>.Instance.GetCharacters(Identity.All).ForEach(c => 
			{
				c.Facing = Facing.Right;
				c.AnimIdleFactor = 0.0f;
			});

			Events.Send(gameObject, m_ResetEvent, m_ResetTarget);

			MonoSingleton<CameraController>.Instance.UpdatePosition(true);
		}
		else if (a_Step == Fsm.Step.UPDATE)
		{
			float fade = GetFade() - (GameTime.delta / m_EndFadeTime);
			SetFade(fade);

			if (fade <= 0.0f)
			{
				return StateWaiting;
			}
		}
		else if (a_Step == Fsm.Step.EXIT)
		{
			// m_SendSuccess is true only after Success(), and running out of oxygen clears it, so
			// this picks the matching event.
			Events.Send(gameObject, m_SendSuccess ? m_SuccessEvent : m_FailureEvent, m_UseableTarget);
			SetFade(0.0f);
		}
		return null;
	}

	private void SetVignette(float a_Value)
	{
		// Disable the effects if we're paused so the pause menu can show properly
		if (DeepSingleton<GameState>.Instantiated && DeepSingleton<GameTime>.Instance.IsPaused)
		{
			return;
		}

		VignettePostEffect vignette = DeepSingleton<DireEffects>.Instance.GetComponent<VignettePostEffect>();
		// While the full-screen VignettePostEffect is on, further calls leave everything
		// unchanged.
		if (vignette.IsEnabled())
		{
			return;
		}

		vignette.SetEnabled(false, false);
		// 0 turns the shader vignette off, values below 1 set its strength, and 1 or more switch
		// to the full-screen effect instead.
		if (a_Value == 0.0f)
		{
			MonoSingleton<CameraController>.Instance.PostMaterial.DisableKeyword("POST_VIGNETTE");
		}
		else if (a_Value < 1.0f)
		{
			MonoSingleton<CameraController>.Instance.PostMaterial.EnableKeyword("POST_VIGNETTE");
			MonoSingleton<CameraController>.Instance.PostMaterial.SetTexture("_VignetteTex", m_VignetteTexture);
			MonoSingleton<CameraController>.Instance.PostMaterial.SetFloat("_VignetteValue", a_Value);
		}
		else
		{
			vignette.SetEnabled(true, false);
		}
	}

	private float GetVignette()
	{
		return MonoSingleton<CameraController>.Instance.PostMaterial.GetFloat("_VignetteValue");
	}

	private void SetFade(float a_Value)
	{
		// Disable the effects if we're paused so the pause menu can show properly
		if (DeepSingleton<GameState>.Instantiated && DeepSingleton<GameTime>.Instance.IsPaused)
		{
			return;
		}

		if (a_Value == 0.0f)
		{
			MonoSingleton<CameraController>.Instance.PostMaterial.DisableKeyword("POST_FADE");
		}
		else
		{
			MonoSingleton<CameraController>.Instance.PostMaterial.EnableKeyword("POST_FADE");
			MonoSingleton<CameraController>.Instance.PostMaterial.SetFloat("_FadeValue", a_Value);
		}
	}

	private float GetFade()
	{
		return MonoSingleton<CameraController>.Instance.PostMaterial.GetFloat("_FadeValue");
	}

	private void UpdateHints()
	{
		// An m_MoveHintTime of -1 marks the countdown as finished. After that, this runs only
		// while the hint is showing, so it can hide the hint once the vehicle moves.
		if (m_MoveHintTime >= 0.0f || Helpers.activeSelfT(m_MoveHint))
		{
			// With the defaults, staying within 2 units of the driving start point for over 10
			// seconds shows the hint, and moving farther hides it. Nothing sets the time back to
			// 0, so this happens once per component.
			if (Vector2.Distance(m_StartPosition, transform.position) < m_MoveDistanceThreshold)
			{
				m_MoveHintTime += GameTime.delta;
				if (m_MoveHintTime > m_MoveHintTimeout)
				{
					m_MoveHintTime = -1.0f;
					Helpers.SetActiveT(m_MoveHint, true);
				}
			}
			else
			{
				Helpers.SetActiveT(m_MoveHint, false);
				m_MoveHintTime = -1.0f;
			}

		}
	}
}
