/*
 * Builds interface elements from templates under fixed parent groups, switches the pause view in
 * over the active layers, and reads a debug-menu flag from the command line at start. Warnings,
 * descriptions and speech bubbles are cloned, parented and named by two helper methods. The pause
 * view is created the first time it is needed. The layers it replaced stay in a field between
 * showing and hiding it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Interface : SceneSingleton<Interface>
{
	private bool m_DebugMenuEnabled;

	public Transform m_WorldInterface;

	public Popup m_PopupPrefab;

	public Description m_DescriptionTemplate;

	public Speech m_SpeechTemplate;

	public Transform m_DialogueGroup;

	public Transform m_PointerGroup;

	public GameObject m_WarningTemplate;

	public Transform m_WarningGroup;

	public PauseView m_PauseViewTemplate;

	private PauseView m_PauseView;

	private List<ViewLayer> m_PreviousLayers;

	public bool DebugMenuEnabled
	{
		get
		{
			return this.m_DebugMenuEnabled;
		}
	}

	protected override void Awake()
	{
		transform.position = Vector3.zero;
		base.Awake();
	}

	private void Start()
	{
		List<string> args = System.Environment.GetCommandLineArgs().ToList<string>();
		// The flag must match one process argument exactly, and nothing here turns the debug menu
		// off again.
		if (args.Contains(Helpers.FlagDebugMenu))
		{
			this.m_DebugMenuEnabled = true;
		}
	}

	public void ShowPauseMenu(bool a_Visible)
	{
		if (this.m_PauseView == null)
		{
			this.m_PauseView = Object.Instantiate<PauseView>(this.m_PauseViewTemplate);
		}
		// Layers are saved only when the game is not paused and restored only when it is. A second
		// show while paused therefore does not overwrite the saved layers.
		if (a_Visible && !DeepSingleton<GameTime>.Instance.IsPaused)
		{
			this.m_PreviousLayers = DeepSingleton<ViewManager>.Instance.ActiveLayers;
			DeepSingleton<ViewManager>.Instance.SwitchToView(this.m_PauseView);
		}
		else if (!a_Visible && DeepSingleton<GameTime>.Instance.IsPaused)
		{
			DeepSingleton<ViewManager>.Instance.SwitchToViews(this.m_PreviousLayers);
			this.m_PreviousLayers.Clear();
		}
	}

	public GameObject CreateWarning(PuzzleSection a_PuzzleSection)
	{
		GameObject warning = this.CreateInterfaceElement(this.m_WarningTemplate, this.m_WarningGroup, (a_PuzzleSection.name + "Warning"));
		// The warning takes the section's position plus its 2D offset, keeping the section's z; a
		// section at (3,1,0) with offset (0,2) puts it at (3,3,0).
		warning.transform.position = a_PuzzleSection.transform.position + (Vector3)a_PuzzleSection.m_WarningLocation;
		return warning;
	}

	public Description CreateDescription(Useable a_Useable)
	{
		return this.CreateInterfaceElement<Description>(this.m_DescriptionTemplate.gameObject, this.m_DialogueGroup, (a_Useable.name + "Description"));
	}

	public Speech CreateSpeech()
	{
		return this.CreateInterfaceElement<Speech>(this.m_SpeechTemplate.gameObject, this.m_DialogueGroup, "Unnamed");
	}

	public void RemoveWarning(GameObject a_Warning)
	{
		Destroy(a_Warning);
	}

	private GameObject CreateInterfaceElement(GameObject a_Template, Transform a_Parent, string a_Name = "Unnamed")
	{
		GameObject element = Instantiate<GameObject>(a_Template);
		element.transform.parent = a_Parent;
		element.name = a_Name;
		return element;
	}

	private T CreateInterfaceElement<T>(GameObject a_Template, Transform a_Parent, string a_Name = "Unnamed") where T : MonoBehaviour
	{
		GameObject element = Instantiate<GameObject>(a_Template);
		element.transform.parent = a_Parent;
		element.name = a_Name;
		T component = element.GetComponent<T>();
		// On a missing component this logs and returns null, but the instantiated object stays in
		// the scene under its parent.
		if (component == null)
		{
			Debug.LogError("Failed creating interface element " + typeof(T).ToString());
		}
		return component;
	}
}
