/*
 * Gives a menu item a spawned text block with a name, a description and a button, filled from
 * localized lines and refreshed when the language or controller changes. While the item is
 * selected, a timer counts up from zero and shows the description once it passes the prefab's
 * delay. Deselection fades the block, hides the description and button, and sets the timer to -1.
 */
using System.Linq;
using UnityEngine;

// Data menu item adds localized text strings, update functionality, and description
public class DataMenuItem : MenuItem
{
	[SerializeField] protected MenuItemPrefab m_TextPrefab;
	[SerializeField] protected SpeechProperties m_LocalizedText;

	protected MenuItemPrefab m_Data;
	[HideInInspector] public bool IsDataUpdating = true;
	/// <summary>
	/// A negative value means the item is not selected and no description delay is running.
	/// </summary>
	protected float m_TimeSinceSelected = -1;

	public MenuItemPrefab Data
	{
		get { return m_Data; }
	}

	protected virtual void Awake()
	{
		if (m_TextPrefab)
		{
			m_Data = Instantiate(m_TextPrefab, transform);
			UpdateDataText();
		}
	}

	protected virtual void OnEnable()
	{
		DeepSingleton<Language>.Instance.OnLanguageChanged += UpdateDataText;
		DeepSingleton<Controls>.Instance.ControllerChanged += UpdateDataText;
		UpdateDataText();
	}

	protected virtual void OnDisable()
	{
		// Guarded by Instantiated, so teardown only unsubscribes from singletons that exist.
		if (DeepSingleton<Language>.Instantiated)
		{
			DeepSingleton<Language>.Instance.OnLanguageChanged -= UpdateDataText;
		}
		if (DeepSingleton<Controls>.Instantiated)
		{
			DeepSingleton<Controls>.Instance.ControllerChanged -= UpdateDataText;
		}
	}

	public override void Setup(Menu a_Menu, int a_Index)
	{
		base.Setup(a_Menu, a_Index);

		if (m_Data)
		{
			m_Data.GetComponentsInChildren<Renderer>(true).ToList ().ForEach (r => { r.sortingLayerName = m_Menu.m_SortingLayer; });

			// NameToLayer returns -1 for an unknown name, and this check also skips layer 0, so
			// only a named non-default layer is applied.
			if (LayerMask.NameToLayer(m_Menu.m_SortingLayer) > 0)
			{
				Helpers.SetLayer (m_Data.gameObject, LayerMask.NameToLayer (m_Menu.m_SortingLayer), true);
			}
		}
	}

	public override void SetSelected(bool a_Selected, int a_SelectedIndex)
	{
		base.SetSelected(a_Selected, a_SelectedIndex);
		if (m_Data)
		{
			// Hide description when not selected
			LeanTween.alpha (m_Data.m_Fade, a_Selected ? 0.0f : 0.6f, 0.4f);
			Helpers.SetActiveT (m_Data.m_ItemDescription.gameObject, false);
			Helpers.SetActiveT (m_Data.m_ItemButton.gameObject, false);
		}

		// Restarts the description delay on selection and stops it on deselection.
		m_TimeSinceSelected = a_Selected ? 0.0f : -1.0f;
	}
	
	protected override void OnUpdate()
	{
		base.OnUpdate();
		if (m_Data && IsDataUpdating)
		{
			// Timeout until showing description text
			bool show = m_TimeSinceSelected > m_Data.m_ShowDescriptionTime;
			// show uses the time from before this frame's increment, so the description appears
			// one frame after the delay passes.
			if (m_TimeSinceSelected >= 0.0f)
			{
				m_TimeSinceSelected += Time.deltaTime;
				Helpers.SetActiveT (m_Data.m_ItemDescription.gameObject, show);
			}
		}
	}

	private void UpdateDataText()
	{
		if (m_Data && IsDataUpdating)
		{
			// Lines needs at least three entries, in the order name, description, button.
			m_Data.m_ItemName.text = m_LocalizedText.m_Lines.Lines[0].Get ();
			m_Data.m_ItemDescription.text = m_LocalizedText.m_Lines.Lines[1].Get ();
			m_Data.m_ItemButton.text = m_LocalizedText.m_Lines.Lines[2].Get ();
		}
	}
}
