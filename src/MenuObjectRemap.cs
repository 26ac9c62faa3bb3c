/*
 * Shows and rebinds the input codes of one button in a controller configuration. Enabling
 * subscribes to controller and language changes and draws the label. A remap shows "..." and asks
 * the parent ControlsMenu for a code, which comes back through OnCode.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MenuObjectRemap : MenuObject {

	#region Variables

	[SerializeField]
	private IController m_Controller;
	[SerializeField]
	private string m_ButtonId = string.Empty;
	[SerializeField]
	private TextMesh m_ValueText;

	private List<string> m_Codes = new List<string>();
	
	#endregion

	#region Functions

	private string ConfigurationId {
		get {
			return m_Controller.ConfigurationName + "." + m_ButtonId;
		}
	}

	private void OnEnable() {
		Controls.Instance.ControllerChanged += OnControllerChanged;
		Language.Instance.OnLanguageChanged += OnControllerChanged;
		m_Codes.Clear();
		OnControllerChanged();
	}

	/// <summary>
	/// Unsubscribes only from singletons that still exist.
	/// </summary>
	private void OnDisable() {
		if(Controls.Instantiated) {
			Controls.Instance.ControllerChanged -= OnControllerChanged;
		}

		if(Language.Instantiated) {
			Language.Instance.OnLanguageChanged -= OnControllerChanged;
		}
	}
	
	public void RemapKey() {
		m_ValueText.text = "...";
		GetComponentInParent<ControlsMenu>().RequestKey(OnCode);
	}
	
	public void RemapJoystick() {
		m_ValueText.text = "...";
		GetComponentInParent<ControlsMenu>().RequestJoystick(OnCode);
	}

	/// <summary>
	/// An empty code stores nothing; otherwise it becomes the button's only code under
	/// ConfigurationId, formed as ConfigurationName + "." + button id. The change callback runs
	/// either way, and only OnControllerChanged replaces the "..." placeholder.
	/// </summary>
	private void OnCode(string a_KeyCode) {
		if(a_KeyCode != string.Empty) {
			m_Codes.Clear();
			m_Codes.Add(a_KeyCode);
			Configuration.Instance.UnmapInputCodes(m_Controller, m_Codes);
			Configuration.Instance.SetInputCodes(ConfigurationId, m_Codes);
			Analytics.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.CONTROLS, ControlsCategory.REMAP, ConfigurationId), a_KeyCode);
		}
		Controls.Instance.RunControllerChangeCallback();
	}

	private void OnControllerChanged() {
		if(!Configuration.Instantiated) { return; }
		List<string> values = Configuration.Instance.GetInputCodes(ConfigurationId);
		m_Codes = values.Select(k => k.ToString()).ToList();
		var prompts = m_Codes.Select(code => Language.Instance.GetFromKeyCode(code));
		// Two codes show as their localized prompts joined, e.g. "P1 / P2".
		string concat = string.Join(" / ", prompts.ToArray());
		m_ValueText.text = concat;
	}
	
	#endregion
}
