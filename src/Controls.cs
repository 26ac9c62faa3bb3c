/*
 * Loads controller assets from Resources, indexes per-joystick buttons and axes, and assigns
 * controllers to the level's two characters, Albert and Baxter. Each frame, Update watches the
 * inactive controllers for a primary press and hands the first one to a character through
 * TakeControl. TakeControl calls SetController, which moves controllers between the inactive list
 * and the active map and then calls RunControllerChangeCallback. That callback reloads
 * configuration, recomputes the last-used map and raises ControllerChanged. LateUpdate stores the
 * previous and current value of every axis button, and TestKeyState and TestJoystickState answer
 * input queries by code through the lookup tables. Awake must run before any lookup, because it
 * fills those tables.
 */
#pragma warning disable 0067
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class Controls : DeepSingleton<Controls> {

	/// <summary>
	/// Raised at the end of RunControllerChangeCallback, which runs once from Awake and again after
	/// every SetController call.
	/// </summary>
	public event Action ControllerChanged;

	#pragma warning disable 0414

	[SerializeField]
	private bool m_Debug = false;

	[SerializeField]
	private float m_ButtonThreshold = 0.4f;

	[SerializeField]
	private float m_AxisThreshold = 0.4f;

	/// <summary>
	/// Each controller-button template is copied this many times in Awake, with prefixes Joystick1
	/// up to JoystickN; for example, 4 gives Joystick1 to Joystick4.
	/// </summary>
	public static int JoystickCount = 4;

	[HeaderAttribute("Joystick1-4 added automatically")]

	[SerializeField]
	private List<ControllerButton> m_ControllerButtons = new List<ControllerButton>();
	
	[SerializeField]
	private List<AxisButton> m_AxisButtons = new List<AxisButton>();

	[SerializeField]
	private List<ControlAxisSet> m_ControlAxis = new List<ControlAxisSet>();

	[HeaderAttribute(" ")]

	public IController NullController;

	[SerializeField]
	private AnimationCurve m_JoystickRemapping = new AnimationCurve();

	[SerializeField]
	private string m_ControlsResourcePath = "Input";
	#pragma warning restore 0414

	/// <summary>
	/// Controllers not bound to a character; Update polls only these for a takeover press.
	/// </summary>
	private List<IController> m_InactiveControllers = new List<IController>();
	/// <summary>
	/// Holds only non-null assignments, because SetController removes the identity's entry when it
	/// receives NullController.
	/// </summary>
	private Dictionary<Identity, IController> m_ActiveControllers = new Dictionary<Identity, IController>();
	/// <summary>
	/// The controller each identity should get back from RestoreLastUsedController;
	/// RunControllerChangeCallback recomputes it on every change.
	/// </summary>
	private Dictionary<Identity, IController> m_LastUsedControllers = new Dictionary<Identity, IController>();

	/// <summary>
	/// Each kind of input is indexed both by code and by raw input name, so lookups accept either
	/// form.
	/// </summary>
	private Dictionary<string, ControllerButton> m_IndexedControllerButtonByCode 	= new Dictionary<string, ControllerButton>();
	private Dictionary<string, ControllerButton> m_IndexedControllerButtonByButton = new Dictionary<string, ControllerButton>();
	private Dictionary<string, AxisButton> 	m_IndexedAxisButtonByCode 					= new Dictionary<string, AxisButton>();
	private Dictionary<string, AxisButton> 	m_IndexedAxisButtonByAxis 					= new Dictionary<string, AxisButton>();
	private Dictionary<string, ControlAxisSet> 	m_IndexedControlAxisByCode 					= new Dictionary<string, ControlAxisSet>();
	private Dictionary<string, ControlAxisSet> 	m_IndexedControlAxisByAxisX 				= new Dictionary<string, ControlAxisSet>();
	private Dictionary<string, ControlAxisSet> 	m_IndexedControlAxisByAxisY 				= new Dictionary<string, ControlAxisSet>();

	private List<string> m_JoystickNames = new List<string>();
	private bool m_InputEnabled = true;

	public float ButtonThreshold { get { return m_ButtonThreshold; } }
	public float AxisThreshold { get { return m_AxisThreshold; } }
	public List<string> ControlAxisCodes { get { return m_ControlAxis.Select(c => c.m_Code).ToList(); } }
	public AnimationCurve JoystickRemapping { get { return m_JoystickRemapping; } }
	/// <summary>
	/// Reads false while GameState is loading, whatever value was last assigned.
	/// </summary>
	public bool InputEnabled { get { return m_InputEnabled && (!DeepSingleton<GameState>.Instance.IsLoading); } set { m_InputEnabled = value; } }

	public static string NullControllerName = "NullController";
	public int ActiveControllerCount { get { return m_ActiveControllers.Count; } }

	protected override void Awake () 	{

		base.Awake();

		// Cache an instance of all controllers found as resources under the controls resource path
		m_InactiveControllers = Resources.LoadAll<IController>(m_ControlsResourcePath).ToList();
		// Debug-only assets are dropped here, so Update can never hand them to a character.
		m_InactiveControllers.RemoveAll(c => c.DebugOnly);

		SteamManager.Instance.Resolve();

		// Seeding both identities matters because RunControllerChangeCallback only walks the keys
		// already present in this map.
		m_LastUsedControllers[Identity.Albert] = NullController;
		m_LastUsedControllers[Identity.Baxter] = NullController;

		// Some [controllers, buttons, axis; X2] are prefixed with the joystick index
		for (int b = 0; b < m_ControllerButtons.Count; b++) {
			// A later copy whose prefixed key matches an earlier one overwrites it in both
			// dictionaries.
			for (int i = 0; i < JoystickCount; i++) {
				ControllerButton joy = m_ControllerButtons[b].GetCopy() as ControllerButton;
				joy.Prefix("Joystick" + (i+1).ToString());
				m_IndexedControllerButtonByButton[joy.Button] = joy;
				m_IndexedControllerButtonByCode[joy.m_Code] = joy;
			}
		}

		for (int b = 0; b < m_AxisButtons.Count; b++) {
			// Axis buttons and axis sets use a fixed count of four joysticks rather than
			// JoystickCount.
			for (int i = 0; i < 4; i++) {
				AxisButton joy = m_AxisButtons[b].GetCopy() as AxisButton;
				joy.Prefix("Joystick" + (i+1).ToString());
				joy.Reset();
				m_IndexedAxisButtonByAxis[joy.Axis] = joy;
				m_IndexedAxisButtonByCode[joy.m_Code] = joy;
			}
		}

		for (int c = 0; c < m_ControlAxis.Count; c++) {
			for (int i = 0; i < 4; i++) {
				ControlAxisSet set = m_ControlAxis[c].GetCopy() as ControlAxisSet;
				set.Prefix("Joystick" + (i+1).ToString());
				m_IndexedControlAxisByCode[set.m_Code] = set;
				m_IndexedControlAxisByAxisX[set.AxisX] = set;
				m_IndexedControlAxisByAxisY[set.AxisY] = set;
			}
		}

		// Runs once at startup so every controller loads its configuration and listeners get an
		// initial notification.
		RunControllerChangeCallback();
	}

	public void SetPointersVisible (Identity a_Identity, bool a_Visible) {
		Level.Instance.GetCharacters(a_Identity).ForEach(c => c.m_Pointer.Visible = a_Visible);
	}
	
	/// <summary>
	/// Checks the raw axis name before the code and returns null when neither table matches.
	/// </summary>
	public AxisButton GetAxisButton(string a_InputName) {
		AxisButton button = null;
		if(m_IndexedAxisButtonByAxis.TryGetValue(a_InputName, out button)) {
			return button;
		} else if (m_IndexedAxisButtonByCode.TryGetValue(a_InputName, out button)) {
			return button;
		}
		return null;
	}
	
	public ControllerButton GetControllerButton(string a_InputName) {
		ControllerButton button = null;
		if(m_IndexedControllerButtonByButton.TryGetValue(a_InputName, out button)) {
			return button;
		} else if(m_IndexedControllerButtonByCode.TryGetValue(a_InputName, out button)) {
			return button;
		}
		return null;
	}
	
	/// <summary>
	/// The order is code first, then X axis name, then Y axis name; the first match wins.
	/// </summary>
	public ControlAxisSet GetControlAxis(string a_InputName) {
		ControlAxisSet axis = null;
		if(m_IndexedControlAxisByCode.TryGetValue(a_InputName, out axis)) { 
			return axis;
		} else if(m_IndexedControlAxisByAxisX.TryGetValue(a_InputName, out axis)) {
			return axis;
		} else if(m_IndexedControlAxisByAxisY.TryGetValue(a_InputName, out axis)) {
			return axis;
		}
		return null;
	}

	void Update () {
		// Detect controller changes to determine if a controller has been hotswapped
		List<string> newJoyList = Input.GetJoystickNames().ToList();
		// A change in joystick names only refreshes this list and logs it; no controller is
		// reassigned here.
		if(!Helpers.SameItems(newJoyList, m_JoystickNames)) {
			m_JoystickNames = newJoyList;
			if(m_Debug) Debug.Log("Controls input list changed. Now [" + string.Join(", ", m_JoystickNames.ToArray()) + "]");
		}

		// Walks backwards and returns after the first successful takeover, so at most one
		// controller takes control per frame, and list edits made by SetController never reach a
		// later iteration.
		for(int i = m_InactiveControllers.Count - 1; i >= 0; i--) {
			IController controller = m_InactiveControllers[i];
			if(controller.PrimaryDown(Separation.Individual)) {

				bool took = false;

				// Matching game and controller coop types take control; a singleplayer controller
				// in a multiplayer game is ignored, and a multiplayer controller in a singleplayer
				// game also falls through with took false.
				if(DeepSingleton<GameState>.Instance.CoopType == CoopType.Multiplayer && controller.CoopType == CoopType.Multiplayer) {
					
					// Co-Op, Multi controller
					took = TakeControl(controller);

				} else if(DeepSingleton<GameState>.Instance.CoopType == CoopType.Singleplayer && controller.CoopType == CoopType.Singleplayer) {
					
					// Singleplayer controller
					took = TakeControl(controller);

				} else if(DeepSingleton<GameState>.Instance.CoopType == CoopType.Multiplayer && controller.CoopType == CoopType.Singleplayer) {

					// Monolithic control - do nothing

				}

				if(took) { // you can only take control once per frame
					return;
				}
			}
		}
	}

	void LateUpdate () {

		// Keeping the previous value beside the current one lets an axis button compare two
		// frames; the raw axis is stored with its sign inverted.
		foreach(var item in m_IndexedAxisButtonByAxis) {
			float val = -InputProxy.GetAxisRaw (item.Key);
			item.Value.m_LastValue = item.Value.m_Value;
			item.Value.m_Value = val;
		}
	}
	
	/// <summary>
	/// Sums the raw X and Y of every listed axis set, then applies the deadzone, the remapping
	/// curve and camera rotation.
	/// </summary>
	public Vector2 TestJoystickState (List<string> a_JoystickCodes) {
      
		Vector2 result = Vector2.zero;

		if(!InputEnabled) {
			return result;
		}

		foreach(string axisCode in a_JoystickCodes) {
			ControlAxisSet set = GetControlAxis(axisCode);
			if(set!=null) {
				result += new Vector2(
					InputProxy.GetAxisRaw (set.AxisX),
					InputProxy.GetAxisRaw (set.AxisY));
			} else {
				Debug.LogWarning("Code [" + axisCode + "] is not a valid JoystickAxisCode in Controls", gameObject);
				// An unknown code returns the sum gathered so far, without deadzone, curve or
				// camera rotation.
				return result;
			}
		}

		// Deadzone
		if(result.magnitude > 1.0f) {
			// Magnitudes above 1 are clamped to unit length; magnitudes below the axis threshold
			// become zero.
			result.Normalize();
		} else if (result.magnitude < m_AxisThreshold) {
			result = Vector2.zero;
		}

		float curved = m_JoystickRemapping.Evaluate(result.magnitude);
		// InverseLerp rescales the curved magnitude so the threshold maps to 0 and 1 maps to 1.
		// With a threshold of 0.4 and a curved value of 0.7, the length becomes (0.7 - 0.4) / 0.6
		// = 0.5; a zero vector stays zero after normalizing.
		result = result.normalized * Mathf.InverseLerp(m_AxisThreshold, 1.0f, curved);

		result = CameraController.Instance.RotateToCamera(result);

        return result;
	}

	public bool TestKeyState (List<string> a_KeyCodes, ButtonStateTest a_Test) {

		// The cursor is locked in fullscreen before the enabled check, so this happens even while
		// input is disabled.
		if(DeepSingleton<Configuration>.Instance.IsFullscreen && Cursor.lockState != CursorLockMode.Locked){
			Cursor.lockState = CursorLockMode.Locked;
		}

		if(!InputEnabled) {
			return false;
		}

		bool result = false;
		// Each code is tried as an axis button, then as a plain KeyCode, then as a controller
		// button; the first true result ends the search, so the method answers whether any listed
		// code passes the test.
		foreach(string keyCode in a_KeyCodes) {

			AxisButton axisButton = GetAxisButton(keyCode);
			if(axisButton != null) {
				if(a_Test == ButtonStateTest.TestHold) {
					result |= axisButton.Held();
				} else if (a_Test == ButtonStateTest.TestDown) {
					result |= axisButton.Down();
				} else if (a_Test == ButtonStateTest.TestUp) {
					result |= axisButton.Up();
				}
			}
			if(result) break;

			KeyCode kc = Helpers.ToKeyCode(keyCode);
			if(kc != KeyCode.None) {
				if(a_Test == ButtonStateTest.TestHold) {
					result |= InputProxy.GetKey(kc);
				} else if (a_Test == ButtonStateTest.TestUp) {
					result |= InputProxy.GetKeyUp(kc);
				} else if (a_Test == ButtonStateTest.TestDown) {
					result |= InputProxy.GetKeyDown(kc);
				}
			}
			if(result) break;

			ControllerButton ctrlButton = GetControllerButton(keyCode);
			if(ctrlButton != null) {
				// A controller button is tested through the KeyCode parsed from its raw button
				// name.
				kc = Helpers.ToKeyCode(ctrlButton.Button);
				if(a_Test == ButtonStateTest.TestHold) {
					result |= InputProxy.GetKey(kc);
				} else if (a_Test == ButtonStateTest.TestUp) {
					result |= InputProxy.GetKeyUp(kc);
				} else if (a_Test == ButtonStateTest.TestDown) {
					result |= InputProxy.GetKeyDown(kc);
				}

			}
			if(result) break;
		}
		return result;
	}

	/// <summary>
	/// Returns the code of the first matching controller button, axis button or axis set, in that
	/// order, or an empty string when none matches.
	/// </summary>
	public string KeyCodeToLanguageCode (string a_KeyCode) {
		string lang = string.Empty;

		ControllerButton cb = GetControllerButton(a_KeyCode);
		if(cb != null) {
			lang = cb.m_Code;
		} else {

			AxisButton ab = GetAxisButton(a_KeyCode);
			if(ab != null) {
				lang = ab.m_Code;
			} else {

				ControlAxisSet ca = GetControlAxis(a_KeyCode);
				if(ca != null) {
					lang = ca.m_Code;
				}

			}
		}

		return lang;
	}

	private bool TakeControl (IController a_Controller) {

		if(m_Debug) Debug.Log ("TakeControl with controller " + a_Controller.name);

		// Find all controlled characters
		if(!Level.Instance) return false;
		// Returns false when no level exists or when the level has no characters.
		var characters = Level.Instance.GetCharacters(Identity.All);

		// If there are null controlled characters, take control of them first
		Character assignTo = characters.FirstOrDefault(c => c.Controller.name == NullControllerName);

		// Otherwise, take control of the character with the oldest input
		if(assignTo == null) {
			var toAssign = characters.OrderByDescending(c => c.Controller.ElapsedSinceLastInput);
			assignTo = toAssign.FirstOrDefault();

			if(assignTo != null){
				// Analytics records SWITCH when an active character is taken over, and ASSIGN when
				// a null-controlled character is filled.
				DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID (
					EventCategory.CONTROLS, ControlsCategory.SWITCH, assignTo.m_Identity.ToString()), a_Controller.name);
			}
		} else {
			DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID (
				EventCategory.CONTROLS, ControlsCategory.ASSIGN, assignTo.m_Identity.ToString()), a_Controller.name);
		}
		
		if(assignTo == null) return false;

		// Assign controller control to that character
		// For singleplayer, need to take control from both
		if(a_Controller.CoopType == CoopType.Singleplayer) {

			if(m_Debug) Debug.Log("Setting singleplayer pair " + a_Controller.SingleplayerController.name + " & " + a_Controller.AuxController.name);

			// A singleplayer controller always binds its pair to Albert and Baxter, whichever
			// character was chosen above.
			SetController(Identity.Albert, a_Controller.SingleplayerController);
			SetController(Identity.Baxter, a_Controller.AuxController);
		} else {
			SetController(assignTo.m_Identity , a_Controller);
		}

		return true;
	}

	public void Swap () {
		
		if(m_Debug) Debug.Log("Swapping controllers", gameObject);

		IController ctrl_Albert = GetActive(Identity.Albert);
		IController ctrl_Baxter = GetActive(Identity.Baxter);

		// Swapping needs both characters on real controllers; otherwise nothing changes.
		bool albertIsReal = ctrl_Albert && ctrl_Albert.name != NullControllerName;
		bool baxterIsReal = ctrl_Baxter && ctrl_Baxter.name != NullControllerName;

		if(!albertIsReal || !baxterIsReal) return;

		// Set  to null first to clear old prefs
		SetController(Identity.Albert, NullController);
		SetController(Identity.Baxter, NullController);

		// Then do the swap
		SetController(Identity.Albert, ctrl_Baxter);
		SetController(Identity.Baxter, ctrl_Albert);

	}

	public void SetController (Identity a_Identity, IController a_Controller) {

		if(m_Debug) Debug.Log("SetController " + a_Identity + " to " + a_Controller.name, gameObject);

		Character character = MonoSingleton<Level>.Instance.GetCharacter(a_Identity);
		// The outgoing controller is notified and returned to the inactive pool; AddOnce keeps it
		// from being listed twice.
		character.Controller.OnSwitchFrom();
		m_InactiveControllers.AddOnce(character.Controller);
		
		m_ActiveControllers[a_Identity] = a_Controller;

		if(a_Controller.name != NullControllerName) {
			if(m_Debug) Debug.Log("SetController switching to non-null controller", gameObject);
			// A real controller leaves the inactive pool, so Update stops polling it for takeover.
			m_InactiveControllers.Remove(a_Controller);
			a_Controller.OnSwitchTo();
		} else {
			if(m_Debug) Debug.Log("SetController switching to null controller", gameObject);
			m_ActiveControllers.Remove(a_Identity);
		}

		// Special case where albert's null, but player has baxter as another controller.
		// This means we'll manually swap the controllers
		if(a_Identity == Identity.Albert && a_Controller.name == NullControllerName) {
			Character baxter = MonoSingleton<Level>.Instance.GetCharacter(Identity.Baxter);
			if(baxter != null && baxter.Controller.name != NullControllerName) {
				if(m_Debug) Debug.Log("SetController special case : albert's controller became null while baxter still had control.", gameObject);
				m_ActiveControllers[Identity.Albert] = baxter.Controller;
				m_ActiveControllers.Remove(Identity.Baxter);
				baxter.OnControllerChanged();
			}
		}

		character.OnControllerChanged();

		// Requires the level to have a character for the identity, because its current controller
		// is read unconditionally.
		RunControllerChangeCallback();
	}

	public void RunControllerChangeCallback () {

		// Notify all current controllers of updated prefs
		m_ActiveControllers.ToList().ForEach(c => c.Value.LoadFromConfiguration());
		m_InactiveControllers.ForEach(c => c.LoadFromConfiguration());

		// Identities with an active controller record it as last used. The others take, in order,
		// the first previous last-used controller that is not active now, and it is removed from
		// the pool so two identities never get the same one. For example, with previous Albert:A
		// and Baxter:B and only Albert:B active, Albert records B and Baxter records A. The result
		// can be null when every candidate is active.
		var lastAvailable = m_LastUsedControllers.ToList().ConvertAll(l => l.Value);
		foreach(var identity in m_LastUsedControllers.Keys.ToList()) {

			bool hasIdentity = m_ActiveControllers.ToList().Exists(a => a.Key == identity);
			if(hasIdentity) {
				m_LastUsedControllers[identity] = m_ActiveControllers[identity];
			} else {
				var available = lastAvailable.FirstOrDefault(l => !m_ActiveControllers.ToList().Exists(a => a.Value == l));
				m_LastUsedControllers[identity] = available;
				lastAvailable.Remove(available);
			}
		}

		// In a singleplayer game, Albert's last-used entry is expanded into its singleplayer and
		// auxiliary pair, so a restore brings back both halves.
		if(DeepSingleton<GameState>.Instantiated && DeepSingleton<GameState>.Instance.Coop == CoopType.Singleplayer) {
			if(m_LastUsedControllers.ContainsKey(Identity.Albert) && m_LastUsedControllers[Identity.Albert].name != NullControllerName) {
				var ctrl = m_LastUsedControllers[Identity.Albert];
				m_LastUsedControllers[Identity.Albert] = ctrl.SingleplayerController;
				m_LastUsedControllers[Identity.Baxter] = ctrl.AuxController;
			}
		}

		if(m_Debug) {
			
			Debug.Log("ControllerChangeCallback current are " + m_ActiveControllers.FirstOrDefault(k => k.Key == Identity.Albert) + " & " + m_ActiveControllers.FirstOrDefault(k => k.Key == Identity.Baxter), gameObject);
			Debug.Log("ControllerChangeCallback last used are " + m_LastUsedControllers.FirstOrDefault(k => k.Key == Identity.Albert) + " & " + m_LastUsedControllers.FirstOrDefault(k => k.Key == Identity.Baxter), gameObject);
		}

		if(ControllerChanged != null) {
			ControllerChanged();
		}
	}

	public IController GetActive (Identity a_Identity) {
		if(m_ActiveControllers.ContainsKey(a_Identity)) {
			return m_ActiveControllers[a_Identity];
		} else if( a_Identity == Identity.One && m_ActiveControllers.Count > 0) {
			return m_ActiveControllers.First().Value;
		} else {
			return NullController;
		}
	}

	/// <summary>
	/// A singleplayer controller yields its pair; any other controller yields every multiplayer
	/// controller, inactive ones first and active ones after.
	/// </summary>
	public List<IController> GetInSet (IController a_Controller) {

		if(a_Controller.CoopType == CoopType.Singleplayer) {
			return new List<IController>{a_Controller.SingleplayerController, a_Controller.AuxController};
		} else {

			List<IController> coopControllers = new List<IController>();

			coopControllers.AddRange(m_InactiveControllers.Where(c => (c.CoopType == CoopType.Multiplayer)));
			coopControllers.AddRange(m_ActiveControllers.Where(c => (c.Value.CoopType == CoopType.Multiplayer)).ToList().ConvertAll(c => c.Value));

			return coopControllers;
		}
	}

	public void RestoreLastUsedController (Identity a_Identity) {
		IController controller = null;
		if(m_LastUsedControllers.TryGetValue(a_Identity, out controller)) {
			// Null or missing records are skipped, so a restore never assigns NullController.
			if(controller && controller.name != NullControllerName) {
				if(m_Debug) Debug.Log("RestoreLastUsed for " + a_Identity + " to " + controller.name, gameObject);
				SetController(a_Identity, controller);
			} else if(m_Debug) {
				Debug.Log("RestoreLastUsed not restoring null controller for " + a_Identity);
			}
		} else if (m_Debug) {
			Debug.Log("RestoreLastUsed had no record for " + a_Identity, gameObject);
		}
	}

	public void ClearLastUsedController (Identity a_Identity) {
		if(m_Debug) Debug.Log("Clearing last used controller for " + a_Identity, gameObject);
		// All clears both characters; None and One are rejected with an error and leave the map
		// unchanged.
		if(a_Identity == Identity.All) {
			m_LastUsedControllers.Remove(Identity.Albert);
			m_LastUsedControllers.Remove(Identity.Baxter);
		} else if (a_Identity == Identity.None || a_Identity == Identity.One) {
			Debug.LogError("ClearLastUsedController called with undefined identity (" + a_Identity + ")");
		} else {
			m_LastUsedControllers.Remove(a_Identity);
		}
	}

	public void Validate () {

		// If the level instance is being destroyed, ignore all this
		if(!MonoSingleton<Level>.Instantiated)
		return;

		if(m_Debug) Debug.Log("Validating controls", gameObject);

		// Characters are grouped by the coop type of their current controller; exactly two must
		// fall into these groups for repair to proceed.
		List<Character> sp = Level.Instance.GetCharacters(Identity.All).Where(c => c.Controller.CoopType == CoopType.Singleplayer).ToList();
		List<Character> coop = Level.Instance.GetCharacters(Identity.All).Where(c => c.Controller.CoopType == CoopType.Multiplayer).ToList();

		if(sp.Count + coop.Count != 2){
			Debug.LogWarning("Attempting to validate controls but do not have two controlled characters.", gameObject);
				return;
		}

		// Invalid SP config - two characters, not the same singleplayer controls
		if(DeepSingleton<GameState>.Instance.CoopType == CoopType.Singleplayer && sp.Count  < 2) {

			// In a singleplayer game without two singleplayer-controlled characters, the first
			// character (singleplayer ones listed first) gets its controller's singleplayer half
			// and the other identity gets the auxiliary half.
			IEnumerable<Character> search = sp.Concat(coop);
			Character first = search.First();
			SetController(first.m_Identity, first.Controller.SingleplayerController);
			SetController(first.m_Identity.Other(), first.Controller.AuxController);

			// Invalid MP config
		} else if(DeepSingleton<GameState>.Instance.CoopType == CoopType.Multiplayer && coop.Count < 2) {

			// In a multiplayer game without two multiplayer controllers, the first character gets
			// its CoopController and the other identity gets the first different CoopController
			// found, or NullController when there is none.
			IEnumerable<Character> search = coop.Concat(sp);

			IController firstController = search.ElementAt(0).Controller.CoopController;
			Identity  firstIdentity = search.ElementAt(0).m_Identity;
			SetController(firstIdentity, firstController);

			bool found = false;
			for(int i = 1; i < search.Count(); i++) {
				IController secondController = search.ElementAt(i).Controller.CoopController;
				if(secondController != firstController) {
					SetController(firstIdentity.Other(), secondController);
					found = true;
					break;
				}
			}

			if(!found) {
				SetController(firstIdentity.Other(), Controls.Instance.NullController);
			}

		}
	}

	void OnApplicationFocus (bool hasFocus) {
		
			// Losing focus switches every active controller away and regaining focus switches them
			// back; the cursor is visible only while the application is unfocused.
			m_ActiveControllers.ToList().ForEach(c => {
				if(hasFocus == false)
				{
					c.Value.OnSwitchFrom ();
				}
				else
				{
					c.Value.OnSwitchTo();
				}
			});
        Cursor.visible = !hasFocus;

    }
}
