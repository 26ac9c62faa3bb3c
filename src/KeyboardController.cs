/*
 * Turns configured keyboard bindings into controller queries: button presses, an eight-way
 * direction and a turning rate. LoadFromConfiguration fills the per-action key lists from
 * Configuration, and every query then tests those lists through the base class's TestInputState.
 * Direction ramps its magnitude up while keys stay held, using a timer that advances at most once
 * per frame. The result is rotated to match the camera.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu]
public class KeyboardController : IController
{
	/// <summary>
	/// Seconds over which the direction multiplier rises from m_AccelMin to full strength.
	/// </summary>
	private const float m_AccelTime = 0.3f;
	private const float m_AccelMin = 0.2f;

	[SerializeField] private string m_ConfigurationName = "keyboard";

	/// <summary>
	/// If the up/down hint is this many characters or fewer, the left/right keys are appended as
	/// well.
	/// </summary>
	private int m_PointerHintMinLength = 10;

	private float m_CurrentAccelTime;
	private long m_LastFrame;

	private List<string> m_Up = new List<string>();
	private List<string> m_Down = new List<string>();
	private List<string> m_Left = new List<string>();
	private List<string> m_Right = new List<string>();
	private List<string> m_Primary = new List<string>();
	private List<string> m_Back = new List<string>();
	private List<string> m_Menu = new List<string>();

	public override string ConfigurationName { get { return m_ConfigurationName; } }
	public override string PointerHintMove
	{
		get
		{
			if (!DeepSingleton<Configuration>.Instantiated || !DeepSingleton<Language>.Instantiated)
			{
				return string.Empty;
			}

			string _UpInput = ConfigurationName + ".up";
			string _DownInput = ConfigurationName + ".down";

			// Only the first configured code of each action is shown; FirstOrDefault gives null
			// when none is bound.
			string _UpCode = DeepSingleton<Configuration>.Instance.GetInputCodes(_UpInput).FirstOrDefault();
			string _DownCode = DeepSingleton<Configuration>.Instance.GetInputCodes(_DownInput).FirstOrDefault();

			string _Hint = DeepSingleton<Language>.Instance.GetFromKeyCode(_UpCode) + ", " + DeepSingleton<Language>.Instance.GetFromKeyCode(_DownCode);

			if (_Hint.Length <= m_PointerHintMinLength)
			{
				string _LeftInput = ConfigurationName + ".left";
				string _RightInput = ConfigurationName + ".right";

				string _LeftCode = DeepSingleton<Configuration>.Instance.GetInputCodes(_LeftInput).FirstOrDefault();
				string _RightCode = DeepSingleton<Configuration>.Instance.GetInputCodes(_RightInput).FirstOrDefault();
				_Hint += ", " + DeepSingleton<Language>.Instance.GetFromKeyCode(_LeftCode) + ", " + DeepSingleton<Language>.Instance.GetFromKeyCode(_RightCode);
			}
			
			return _Hint;
		}
	}

	public override void LoadFromConfiguration()
	{
		// Base setup runs first; the lists keep their previous contents when Configuration isn't
		// instantiated.
		base.LoadFromConfiguration();

		if (DeepSingleton<Configuration>.Instantiated)
		{
			m_Primary = DeepSingleton<Configuration>.Instance.GetInputCodes(m_ConfigurationName + ".primary");
			m_Back = DeepSingleton<Configuration>.Instance.GetInputCodes(m_ConfigurationName + ".back");
			m_Menu = DeepSingleton<Configuration>.Instance.GetInputCodes(m_ConfigurationName + ".menu");
			m_Up = DeepSingleton<Configuration>.Instance.GetInputCodes(m_ConfigurationName + ".up");
			m_Down = DeepSingleton<Configuration>.Instance.GetInputCodes(m_ConfigurationName + ".down");
			m_Left = DeepSingleton<Configuration>.Instance.GetInputCodes(m_ConfigurationName + ".left");
			m_Right = DeepSingleton<Configuration>.Instance.GetInputCodes(m_ConfigurationName + ".right");
		}
	}

	public override bool Primary(Separation a_Separation)
	{
		return TestInputState(m_Primary, ButtonStateTest.TestHold);
	}

	public override bool PrimaryUp(Separation a_Separation)
	{
		return TestInputState(m_Primary, ButtonStateTest.TestUp);
	}

	public override bool PrimaryDown(Separation a_Separation)
	{
		return TestInputState(m_Primary, ButtonStateTest.TestDown);
	}

	public override bool BackDown(Separation a_Separation)
	{
		return TestInputState(m_Back, ButtonStateTest.TestDown);
	}

	public override bool MenuDown(Separation a_Separation)
	{
		return TestInputState(m_Menu, ButtonStateTest.TestDown);
	}

	public override Vector2 Direction(Separation a_Separation)
	{
		Vector2 _Direction = Vector2.zero;
		if (TestInputState(m_Left, ButtonStateTest.TestHold))
		{
			_Direction += Vector2.left;
		}

		if (TestInputState(m_Right, ButtonStateTest.TestHold))
		{
			_Direction += Vector2.right;
		}

		if (TestInputState(m_Up, ButtonStateTest.TestHold))
		{
			_Direction += Vector2.up;
		}

		if (TestInputState(m_Down, ButtonStateTest.TestHold))
		{
			_Direction += Vector2.down;
		}

		// Opposite keys cancel out, so holding left and right together counts as no input and
		// restarts the ramp. Normalizing keeps diagonals at the same length as single directions.
		if (_Direction == Vector2.zero)
		{
			m_CurrentAccelTime = 0.0f;
		}
		else
		{
			_Direction.Normalize();
		}

		// Lerp clamps its fraction to 0..1, so the multiplier is 0.2 at no accumulated time, 0.6
		// after 0.15 s, and 1.0 from 0.3 s on.
		_Direction *= Mathf.Lerp(m_AccelMin, 1.0f, m_CurrentAccelTime / m_AccelTime);

		// The timer advances only on the first call of each frame, so calling Direction several
		// times per frame doesn't speed up the ramp. The multiplier above uses the time as it
		// stood before this frame's increment.
		if (Time.frameCount != m_LastFrame)
		{
			m_CurrentAccelTime += Time.deltaTime;
			m_LastFrame = Time.frameCount;
		}

		_Direction = MonoSingleton<CameraController>.Instance.RotateToCamera(_Direction);
		return _Direction;
	}

	public override Vector2 Position()
	{
		return Vector2.zero;
	}

	/// <summary>
	/// Left or up adds +1 and right or down adds -1, so pressing one of each gives 0. The result
	/// scales with frame time: at a GameTime.delta of 0.02 it is ±10.4.
	/// </summary>
	public override float AngleProgress(float a_HandleAngle, ref Vector2 r_Reference)
	{
		float _Progress = 0.0f;
		if (TestInputState(m_Left, ButtonStateTest.TestHold) || TestInputState(m_Up, ButtonStateTest.TestHold))
		{
			_Progress += 1.0f;
		}

		if (TestInputState(m_Right, ButtonStateTest.TestHold) || TestInputState(m_Down, ButtonStateTest.TestHold))
		{
			_Progress -= 1.0f;
		}

		float _KeyboardAngle = 520.0f;
		return _Progress * GameTime.delta * _KeyboardAngle;
	}
}
