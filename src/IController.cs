using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One input device setup as an asset: buttons, direction and pointer for a character. The keyboard,
/// mouse, Steam and null controllers override what they read; Controls loads every asset under its
/// resource path.
/// </summary>
public abstract class IController : ScriptableObject
{
	/// <summary>
	/// Singleplayer controllers drive both characters through SingleplayerController and
	/// AuxController; multiplayer ones drive one character.
	/// </summary>
	[SerializeField] protected CoopType m_CoopType = CoopType.Multiplayer;
	/// <summary>
	/// The controller for the second character when this one plays singleplayer.
	/// </summary>
	[SerializeField] protected IController m_AuxController = null;
	/// <summary>
	/// The multiplayer version of this controller; empty means this one.
	/// </summary>
	[SerializeField] protected IController m_CoopController = null;
	/// <summary>
	/// The singleplayer version of this controller (first character's half); empty means this one.
	/// </summary>
	[SerializeField] protected IController m_SingleplayerController = null;
	[SerializeField] protected Sprite m_Icon = null;
	[SerializeField] protected Sprite m_Instruction = null;
	/// <summary>
	/// Debug-only controllers are dropped by Controls and never take control.
	/// </summary>
	[SerializeField] protected bool m_DebugOnly = false;
	/// <summary>
	/// True when the pointer aims at things in levels, so use needs the pointer on the target.
	/// </summary>
	[SerializeField] protected bool m_PointerInLevels = false;

	/// <summary>
	/// Unscaled time of the last input seen, for ElapsedSinceLastInput.
	/// </summary>
	[NonSerialized] private float m_LastInputTime = 0.0f;

	public CoopType CoopType { get { return m_CoopType; } }

	/// <summary>
	/// Falls back to the null controller when none is set, so a pair always has two controllers.
	/// </summary>
	public IController AuxController
	{
		get
		{
			if (m_AuxController)
			{
				return m_AuxController;
			}
			return DeepSingleton<Controls>.Instantiated ? DeepSingleton<Controls>.Instance.NullController : null;
		}
	}

	public IController CoopController { get { return m_CoopController ? m_CoopController : this; } }
	public IController SingleplayerController { get { return m_SingleplayerController ? m_SingleplayerController : this; } }
	public Sprite Icon { get { return m_Icon; } }
	public Sprite Instruction { get { return m_Instruction; } }
	public bool DebugOnly { get { return m_DebugOnly; } }
	public bool PointerInLevels { get { return m_PointerInLevels; } }

	/// <summary>
	/// Seconds since this controller last saw input, in unscaled time.
	/// </summary>
	public float ElapsedSinceLastInput { get { return Time.realtimeSinceStartup - m_LastInputTime; } }

	/// <summary>
	/// Prefix of this controller's ids in Configuration, e.g. "keyboard" for "keyboard.primary".
	/// </summary>
	public virtual string ConfigurationName { get { return string.Empty; } }
	public virtual InputPointerType PointerType { get { return InputPointerType.Axis; } }
	/// <summary>
	/// Text naming the move input; empty means no move hint is shown.
	/// </summary>
	public virtual string PointerHintMove { get { return string.Empty; } }
	/// <summary>
	/// Text naming the primary input, from the "primary" token.
	/// </summary>
	public virtual string PointerHintPrimary { get { return LocalizedFromToken("primary"); } }

	public virtual bool Primary(Separation a_Separation)
	{
		return false;
	}

	public virtual bool PrimaryDown(Separation a_Separation)
	{
		return false;
	}

	public virtual bool PrimaryUp(Separation a_Separation)
	{
		return false;
	}

	public virtual bool BackDown(Separation a_Separation)
	{
		return false;
	}

	public virtual bool MenuDown(Separation a_Separation)
	{
		return false;
	}

	public virtual Vector2 Direction(Separation a_Separation)
	{
		return Vector2.zero;
	}

	public virtual Vector2 Position()
	{
		return Vector2.zero;
	}

	/// <summary>
	/// Degrees to turn a handle this frame: the signed angle the direction swept since the last
	/// call, kept in r_Reference (zero restarts the sweep). Positive turns counter-clockwise.
	/// </summary>
	public virtual float AngleProgress(float a_HandleAngle, ref Vector2 r_Reference)
	{
		Vector2 direction = Direction(Separation.Individual);
		if (direction == Vector2.zero)
		{
			return 0.0f;
		}

		float progress = 0.0f;
		if (r_Reference != Vector2.zero)
		{
			float from = (float)Math.Atan2(r_Reference.y, r_Reference.x) * Mathf.Rad2Deg;
			float to = (float)Math.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			progress = Mathf.DeltaAngle(from, to);
		}
		r_Reference = direction;
		return progress;
	}

	/// <summary>
	/// Display text for an input token such as "primary": the localized name of the first code this
	/// controller has for it, or empty when there is none.
	/// </summary>
	public virtual string LocalizedFromToken(string a_Token)
	{
		if (!DeepSingleton<Configuration>.Instantiated || !DeepSingleton<Language>.Instantiated)
		{
			return string.Empty;
		}

		string code = DeepSingleton<Configuration>.Instance.GetInputCodes(ConfigurationName + "." + a_Token).FirstOrDefault();
		if (string.IsNullOrEmpty(code))
		{
			return string.Empty;
		}
		return DeepSingleton<Language>.Instance.GetFromKeyCode(code);
	}

	/// <summary>
	/// Reloads the codes this controller reads from Configuration.
	/// </summary>
	public virtual void LoadFromConfiguration()
	{
	}

	/// <summary>
	/// Called when this controller starts driving a character.
	/// </summary>
	public virtual void OnSwitchTo()
	{
	}

	/// <summary>
	/// Called when this controller stops driving a character.
	/// </summary>
	public virtual void OnSwitchFrom()
	{
	}

	/// <summary>
	/// Records that input was seen now.
	/// </summary>
	public void InputTouched()
	{
		m_LastInputTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// True when any of the codes is in the tested state. Goes through Controls, which also knows
	/// joystick buttons and axes and ignores input while disabled; without Controls the codes are read
	/// as keys. A hit counts as input.
	/// </summary>
	protected bool TestInputState(List<string> a_Codes, ButtonStateTest a_Test)
	{
		if (a_Codes == null || a_Codes.Count == 0)
		{
			return false;
		}

		bool result;
		if (DeepSingleton<Controls>.Instantiated)
		{
			result = DeepSingleton<Controls>.Instance.TestKeyState(a_Codes, a_Test);
		}
		else
		{
			result = TestKeys(a_Codes, a_Test);
		}

		if (result)
		{
			InputTouched();
		}
		return result;
	}

	private static bool TestKeys(List<string> a_Codes, ButtonStateTest a_Test)
	{
		foreach (string code in a_Codes)
		{
			KeyCode key = Helpers.ToKeyCode(code);
			if (key == KeyCode.None)
			{
				continue;
			}

			bool state;
			if (a_Test == ButtonStateTest.TestDown)
			{
				state = InputProxy.GetKeyDown(key);
			}
			else if (a_Test == ButtonStateTest.TestUp)
			{
				state = InputProxy.GetKeyUp(key);
			}
			else
			{
				state = InputProxy.GetKey(key);
			}

			if (state)
			{
				return true;
			}
		}
		return false;
	}
}
