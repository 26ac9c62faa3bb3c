using UnityEngine;

// Display item adds functionality for a toggle in 
// addition to a next-resolution functionality
public class DisplayMenuItem : OptionsMenuItem
{
	// inspector
	[SerializeField] private DisplayOptionToggle m_FullscreenOption;
	[SerializeField] private TextMesh m_Resolution;
	[SerializeField] private GameObject m_ApplyResolution;

	/// <summary>
	/// Shows the current fullscreen state and closest supported resolution, then follows later
	/// changes.
	/// </summary>
	public override void Setup(Menu a_Menu, int a_Index)
	{
		base.Setup(a_Menu, a_Index);

		// fullscreen
		m_FullscreenOption.Set (DeepSingleton<Configuration>.Instance.IsFullscreen);

		// resolution
		if (m_Resolution != null)
		{
			Resolution r = DeepSingleton<ViewManager>.Instance.CurrentResolution;
			m_Resolution.text = r.width + " x " + r.height;
		}

		// Setup adds handlers on each call without removing earlier ones, while OnDestroy removes
		// only one set.
		DeepSingleton<ViewManager>.Instance.OnFullscreenChanged += OnFullscreenChanged;
		DeepSingleton<ViewManager>.Instance.OnResolutionWillChange += OnResolutionWillChange;
		DeepSingleton<ViewManager>.Instance.OnResolutionChanged += OnResolutionChanged;
	}

	private void OnDestroy()
	{
		if (DeepSingleton<ViewManager>.Instantiated)
		{
			DeepSingleton<ViewManager>.Instance.OnFullscreenChanged -= OnFullscreenChanged;
			DeepSingleton<ViewManager>.Instance.OnResolutionWillChange -= OnResolutionWillChange;
			DeepSingleton<ViewManager>.Instance.OnResolutionChanged -= OnResolutionChanged;
		}
	}

	private void OnFullscreenChanged(bool a_Enabled)
	{
		if (m_FullscreenOption != null)
		{
			m_FullscreenOption.Set(a_Enabled);
		}
	}

	private void OnResolutionWillChange(Resolution a_Resolution)
	{
		if (m_Resolution != null)
		{
			// Updates the label as soon as a change is queued, before it is applied.
			m_Resolution.text = a_Resolution.width + " x " + a_Resolution.height;
		}
	}

	private void OnResolutionChanged(Resolution a_Resolution)
	{
		// Hide arrow showing pending change 
		if (m_ApplyResolution != null)
		{
			// The pending-change arrow hides only once the delayed resolution is applied.
			Helpers.SetActiveT(m_ApplyResolution, false);
		}
	}

	// Turns the fullscreen option on and off
	public void ToggleFullscreen()
	{
		DeepSingleton<ViewManager>.Instance.IsFullscreen = !DeepSingleton<ViewManager>.Instance.IsFullscreen;
	}

	// Moves on to the next supported resolution
	public void NextResolution()
	{
		// show arrow next to menu item to indicate action pending while user reviews their choice
		Helpers.SetActiveT (m_ApplyResolution, true);

		// start move to next resolution
		DeepSingleton<ViewManager>.Instance.SetNextResolution ();
	}
}
