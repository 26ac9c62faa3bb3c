/*
 * Maps Steam Input controller actions onto the controller interface. LoadFromConfiguration finds
 * the first connected controller and looks up the action set and action handles by their
 * configured names. Button queries read digital action data and detect presses and releases by
 * comparing against the state stored from the previous frame. Direction reads the analogue action
 * once per frame, normalizes it and remaps it, then rotates it to the camera. In multiplayer
 * co-op, combined queries also fold in AuxController's input.
 */
using Steamworks;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu]
public class SteamController : IController
{
	[SerializeField] private string m_ConfigurationName = "steam";
	[SerializeField] private string m_PrimaryName = string.Empty;
	[SerializeField] private string m_DirectionName = string.Empty;
	/// <summary>
	/// Blank names leave the matching handle unresolved, and BackDown or MenuDown then always
	/// return false.
	/// </summary>
	[Tooltip("Optional, leave blank not to use.")] [SerializeField] private string m_MenuName = string.Empty;
	[Tooltip("Optional, leave blank not to use.")] [SerializeField] private string m_BackName = string.Empty;

	private float m_Sensitivity = 0.1f;
	private float m_AxisThreshold;

	private bool m_HasController;
	/// <summary>
	/// Filled by GetConnectedControllers; only index 0 is ever used.
	/// </summary>
	private ControllerHandle_t[] m_ControllerHandles = new ControllerHandle_t[ (int)Constants.STEAM_CONTROLLER_MAX_COUNT ];

	private ControllerHandle_t m_ControllerHandle;
	private ControllerActionSetHandle_t m_ActionSetHandle;

	private ControllerAnalogActionHandle_t m_DirectionHandle;
	private ControllerDigitalActionHandle_t m_PrimaryHandle;
	private ControllerDigitalActionHandle_t m_MenuHandle;
	private ControllerDigitalActionHandle_t m_BackHandle;

	/// <summary>
	/// Per-handle button state from the last frame it was read; TestInputState compares against it
	/// to find presses and releases.
	/// </summary>
	private Dictionary<ControllerDigitalActionHandle_t, bool> m_PreviousStates = new Dictionary<ControllerDigitalActionHandle_t, bool>();
	private Dictionary<ControllerDigitalActionHandle_t, bool> m_CurrentStates = new Dictionary<ControllerDigitalActionHandle_t, bool>();

	private int m_LastDigitalFrameCount = 0;
	private int m_LastAnalogueFrameCount = 0;

	private Vector2 m_CurrentDirection = Vector2.zero;

	public override string ConfigurationName { get { return m_ConfigurationName; } }
	public override string PointerHintMove { get { return GetHandleString(true, (uint)m_DirectionHandle); } }
	public override string PointerHintPrimary { get { return GetHandleString(false, (uint)m_PrimaryHandle); } }
	public override InputPointerType PointerType { get { return InputPointerType.Axis; } }

	public override void LoadFromConfiguration()
	{
		base.LoadFromConfiguration();
		ResolveConnectedController();

		if (DeepSingleton<SteamManager>.Instantiated && SteamManager.Initialized)
		{
			m_ActionSetHandle = Steamworks.SteamController.GetActionSetHandle("Controls");
			m_PrimaryHandle = Steamworks.SteamController.GetDigitalActionHandle(m_PrimaryName);
			m_DirectionHandle = Steamworks.SteamController.GetAnalogActionHandle(m_DirectionName);

			if (m_BackName != string.Empty)
			{
				m_BackHandle = Steamworks.SteamController.GetDigitalActionHandle(m_BackName);
			}

			if (m_MenuName != string.Empty)
			{
				m_MenuHandle = Steamworks.SteamController.GetDigitalActionHandle(m_MenuName);
			}
		}

		// Resetting the frame counters makes the next query in any frame re-read states instead of
		// reusing cached ones.
		m_LastDigitalFrameCount = 0;
		m_LastAnalogueFrameCount = 0;
	}

	public override bool Primary(Separation a_Separation)
	{
		ResolveConnectedController();
		bool _Input = TestInputState(m_PrimaryHandle, ButtonStateTest.TestHold);
		// In multiplayer co-op, a Combined query also counts AuxController's individual input, so
		// either player can press.
		if (DeepSingleton<GameState>.Instance.CoopType == CoopType.Multiplayer && a_Separation == Separation.Combined)
		{
			_Input |= AuxController.Primary(Separation.Individual);
		}

		return _Input;
	}

	public override bool PrimaryDown(Separation a_Separation)
	{
		ResolveConnectedController();
		bool _Input = TestInputState(m_PrimaryHandle, ButtonStateTest.TestDown);
		if (DeepSingleton<GameState>.Instance.CoopType == CoopType.Multiplayer && a_Separation == Separation.Combined)
		{
			_Input |= AuxController.PrimaryDown(Separation.Individual);
		}

		return _Input;
	}

	public override bool PrimaryUp(Separation a_Separation)
	{
		ResolveConnectedController();
		bool _Input = TestInputState(m_PrimaryHandle, ButtonStateTest.TestUp);
		if (DeepSingleton<GameState>.Instance.CoopType == CoopType.Multiplayer && a_Separation == Separation.Combined)
		{
			_Input |= AuxController.PrimaryUp(Separation.Individual);
		}

		return _Input;
	}

	public override bool BackDown(Separation a_Separation)
	{
		if (m_BackName != string.Empty)
		{
			return TestInputState(m_BackHandle, ButtonStateTest.TestDown);
		}

		return false;
	}

	public override bool MenuDown(Separation a_Separation)
	{
		if (m_MenuName != string.Empty)
		{
			return TestInputState(m_MenuHandle, ButtonStateTest.TestDown);
		}

		return false;
	}

	public override Vector2 Direction(Separation a_Separation)
	{
		Vector2 _Direction = Vector2.zero;
		if (!DeepSingleton<Controls>.Instance.InputEnabled || !m_HasController)
		{
			return _Direction;
		}

		// The analogue value is read from Steam once per frame and cached, so repeated calls
		// within a frame return the same reading.
		if (Time.frameCount > m_LastAnalogueFrameCount)
		{
			m_LastAnalogueFrameCount = Time.frameCount;

			ControllerAnalogActionData_t _Data = Steamworks.SteamController.GetAnalogActionData(m_ControllerHandle, m_DirectionHandle);
			// The y axis is negated when stored, and the raw values are scaled down by
			// m_Sensitivity.
			m_CurrentDirection = new Vector2(_Data.x, -_Data.y) * m_Sensitivity;
		}

		_Direction = m_CurrentDirection;
		if (_Direction.magnitude > 1.0f)
		{
			_Direction.Normalize();
		}
		else if (_Direction.magnitude < m_AxisThreshold)
		{
			_Direction = Vector2.zero;
		}

		// The length is passed through the JoystickRemapping curve, then rescaled so that
		// m_AxisThreshold maps to 0 and 1 stays 1. For example, a threshold of 0.2 and a remapped
		// length of 0.6 give 0.5.
		float _Magnitude = DeepSingleton<Controls>.Instance.JoystickRemapping.Evaluate(_Direction.magnitude);
		_Direction = _Direction.normalized * Mathf.InverseLerp(m_AxisThreshold, 1.0f, _Magnitude);
		if (_Direction != Vector2.zero)
		{
			InputTouched();
		}

		_Direction = MonoSingleton<CameraController>.Instance.RotateToCamera(_Direction);

		if (DeepSingleton<GameState>.Instance.CoopType == CoopType.Multiplayer && a_Separation == Separation.Combined)
		{
			_Direction += AuxController.Direction(Separation.Individual);
			// The summed co-op direction is clamped to unit length, so two inputs give no more than
			// full speed and a slight tilt stays slight.
			_Direction = Vector2.ClampMagnitude(_Direction, 1.0f);
		}
		
		return _Direction;
	}

	public override Vector2 Position()
	{
		return Vector2.zero;
	}

	/// <summary>
	/// Resolves a token to the configured Steam action name, tries it as a digital action and then
	/// as an analogue one, and returns the label of whichever handle is non-zero. If neither is
	/// found, it falls back to the base class.
	/// </summary>
	public override string LocalizedFromToken(string a_Token)
	{
		if (DeepSingleton<Configuration>.Instantiated)
		{
			string _Handle = DeepSingleton<Configuration>.Instance.GetInputCodes(ConfigurationName + "." + a_Token).FirstOrDefault();

			ControllerDigitalActionHandle_t _Digital = Steamworks.SteamController.GetDigitalActionHandle(_Handle);
			if (_Digital != (ControllerDigitalActionHandle_t)0ul)
			{
				return GetHandleString(false, (uint)_Digital);
			}

			ControllerAnalogActionHandle_t _Analogue = Steamworks.SteamController.GetAnalogActionHandle(_Handle);
			if (_Analogue != (ControllerAnalogActionHandle_t)0ul)
			{
				return GetHandleString(true, (uint)_Analogue);
			}
		}

		return base.LocalizedFromToken(a_Token);
	}

	/// <summary>
	/// The first call in a new frame moves every state read last frame into m_PreviousStates and
	/// clears the current set. A handle not read last frame keeps its older previous value, and a
	/// handle never seen before starts as released. Down is a rising edge, Up is a falling edge,
	/// and Hold is the current state.
	/// </summary>
	private bool TestInputState(ControllerDigitalActionHandle_t a_Handle, ButtonStateTest a_Test)
	{
		if (!DeepSingleton<Controls>.Instance.InputEnabled || !m_HasController)
		{
			return false;
		}

		if (Time.frameCount > m_LastDigitalFrameCount)
		{
			m_LastDigitalFrameCount = Time.frameCount;
			foreach (var _State in m_CurrentStates)
			{
				m_PreviousStates[_State.Key] = _State.Value;
			}

			m_CurrentStates.Clear();
		}

		if (!m_PreviousStates.ContainsKey(a_Handle))
		{
			m_PreviousStates[a_Handle] = false;
		}

		ControllerDigitalActionData_t _Data = Steamworks.SteamController.GetDigitalActionData(m_ControllerHandle, a_Handle);
		bool _Previous = m_PreviousStates[a_Handle];
		bool _Current = Convert.ToBoolean(_Data.bState);
		m_CurrentStates[a_Handle] = _Current;

		if (a_Test == ButtonStateTest.TestDown)
		{
			return _Current && !_Previous;
		}
		else if (a_Test == ButtonStateTest.TestUp)
		{
			return !_Current && _Previous;
		}

		return _Current;
	}

	private void ResolveConnectedController()
	{
		// Re-polls the connected controllers on each call, so a controller that disconnects makes
		// every input query report nothing until one is found again.
		if (DeepSingleton<SteamManager>.Instantiated && SteamManager.Initialized && Steamworks.SteamController.GetConnectedControllers(m_ControllerHandles) > 0)
		{
			m_HasController = true;
			m_ControllerHandle = m_ControllerHandles[0];
		}
		else
		{
			m_HasController = false;
		}
	}

	/// <summary>
	/// Returns the on-screen label of the first physical input bound to the action, reading up to 8
	/// origins. It returns an empty string when there is no controller or the action has no origin.
	/// </summary>
	private string GetHandleString(bool a_Analogue, ulong a_Handle)
	{
		if (m_HasController)
		{
			EControllerActionOrigin[] _Origins = new EControllerActionOrigin[8];
			int _OriginCount = 0;
			if (a_Analogue)
			{
				_OriginCount = Steamworks.SteamController.GetAnalogActionOrigins(m_ControllerHandle, m_ActionSetHandle, (ControllerAnalogActionHandle_t)a_Handle, _Origins);
			}
			else
			{
				_OriginCount = Steamworks.SteamController.GetDigitalActionOrigins(m_ControllerHandle, m_ActionSetHandle, (ControllerDigitalActionHandle_t)a_Handle, _Origins);
			}

			if (_OriginCount > 0)
			{
				return Steamworks.SteamController.GetStringForActionOrigin(_Origins[0]);
			}

			return string.Empty;
		}

		return string.Empty;
	}
}
