/*
 * Reads mouse buttons and relative mouse movement for the controller interface. Buttons come from
 * configured input code lists that LoadFromConfiguration fills. Direction turns this frame's raw
 * pointer delta into a world-space velocity. The cursor is locked while this controller is active
 * and released when another takes over.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class MouseController : IController
{
	[SerializeField] private string m_ConfigurationName = "mouse";
	[SerializeField] private float m_Sensitivity = 1.0f;

	private List<string> m_Primary = new List<string>();
	private List<string> m_Back = new List<string>();
	private List<string> m_Menu = new List<string>();

	public override string ConfigurationName { get { return m_ConfigurationName; } }
	public override string PointerHintMove
	{
		get
		{
			if (!DeepSingleton<Language>.Instantiated)
			{
				return string.Empty;
			}

			// The hint is the localized text for the fixed key code "Mouse" rather than for any
			// configured binding.
			return DeepSingleton<Language>.Instance.GetFromKeyCode("Mouse");
		}
	}
	/// <summary>
	/// Relative: the pointer reports movement per frame, not an absolute position, which is why
	/// Position returns zero.
	/// </summary>
	public override InputPointerType PointerType { get { return InputPointerType.Relative; } }

	public override void LoadFromConfiguration()
	{
		base.LoadFromConfiguration();

		if (DeepSingleton<Configuration>.Instantiated)
		{
			m_Primary = DeepSingleton<Configuration>.Instance.GetInputCodes(m_ConfigurationName + ".primary");
			m_Back = DeepSingleton<Configuration>.Instance.GetInputCodes(m_ConfigurationName + ".back");
			m_Menu = DeepSingleton<Configuration>.Instance.GetInputCodes(m_ConfigurationName + ".menu");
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
		Vector2 _Direction = new Vector2(InputProxy.GetAxisRaw("Mouse1AxisX"), InputProxy.GetAxisRaw("Mouse1AxisY"));
		// Raw axis values are in pixels, so they are converted to world units before being turned
		// into a speed.
		_Direction = DeepSingleton<ViewManager>.Instance.PixelsToWorldUnits(_Direction);

		// Dividing by frame time makes the result a speed: 0.5 world units moved in 0.02 s gives
		// 25. The division is skipped when deltaTime is zero, which leaves the plain per-frame
		// delta.
		if (Time.deltaTime > 0.0f)
		{
			_Direction /= Time.deltaTime;
		}

		_Direction = MonoSingleton<CameraController>.Instance.RotateToCamera(_Direction);
		return _Direction * m_Sensitivity;
	}

	public override Vector2 Position()
	{
		return Vector2.zero;
	}

	public override void OnSwitchTo()
	{
		// Locking keeps the cursor in place, so movement keeps arriving as axis deltas instead of
		// stopping at the screen edge.
		Cursor.lockState = CursorLockMode.Locked;
	}

	public override void OnSwitchFrom()
	{
		Cursor.lockState = CursorLockMode.None;
	}
}
