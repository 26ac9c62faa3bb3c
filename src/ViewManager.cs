using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using System.Collections;

public class ViewManager : DeepSingleton<ViewManager>
{
	// public
	public System.Action<bool> OnFullscreenChanged;
	public System.Action<Resolution> OnResolutionWillChange;
	public System.Action<Resolution> OnResolutionChanged;

	// internal
	private List<ViewLayer> m_Layers = new List<ViewLayer> ();
	/// <summary>
	/// Delay in seconds before a queued resolution is written to the configuration.
	/// </summary>
	private float m_ApplyResolutionDelay = 1.4f; //Changing resolution without a delay results in windows not being centered on the screen
	private Coroutine m_ApplyResolutionCoroutine;
	/// <summary>
	/// Tracks the last requested resolution, even before it is applied, so repeated presses cycle
	/// from the pending choice.
	/// </summary>
	private Resolution m_CurrentOrQueuedResolution;

	private bool m_Debug;

	public List<ViewLayer> ActiveLayers
	{
		get { return m_Layers.Where (l => l.IsViewActive).ToList (); }
	}

	// The current game resolution, approximated to the closest valid option if resolution is invalid
	public Resolution CurrentResolution
	{
		get
		{
			// The resolution the game is actually running at
			Resolution current = new Resolution ()
			{
				width = Screen.width,
				height = Screen.height,
				refreshRate = Screen.currentResolution.refreshRate
			};

			// List of resolutions supported by current display
			List<Resolution> options = Screen.resolutions.ToList ();

			// If current pixels is one of our supported resolutions, return it
			if (options.Exists (r => r.width == current.width && r.height == current.height))
			{
				// Returned with the screen's own refresh rate, which may not match the listed
				// option's rate.
				return current;
			}
			else
			{
				// Otherwise, take the first resolution that has the closest pixel sum to the current game resolution
				options = options.OrderBy (r => Mathf.Abs (r.width - current.width) + Mathf.Abs (r.height - current.height)).ToList ();
				// With no listed resolutions this returns a default, all-zero Resolution.
				return options.FirstOrDefault ();
			}
		}
	}

	private void Start ()
	{
		if (m_Debug)
			Debug.Log ("ViewManager startup", gameObject);
		
		// Apply the current (closest supported) resolution
		Resolution current = CurrentResolution;
		// Applies the closest supported resolution at startup so the stored value matches a real
		// option.
		SetResolution (current);
	}

	/// <summary>
	/// Converts a pixel size to world units by scaling the screen fraction by the camera's view
	/// size.
	/// </summary>
	public Vector2 PixelsToWorldUnits (Vector2 a_Pixels)
	{
		// Convert pixels to screen [1-1] range
		Vector2 unit = Helpers.InverseScale (a_Pixels,
			new Vector2 (Screen.width, Screen.height)
		);

		// Scale to game world units
		unit.Scale (MonoSingleton<CameraController>.Instance.ViewSize);

		return unit;
	}

	private void Update ()
	{
	}

	public void Register (ViewLayer a_Layer)
	{
		Helpers.AddOnce (m_Layers, a_Layer);
	}

	public void Unregister (ViewLayer a_Layer)
	{
		// Deactivated first so OnViewInactive runs before the layer leaves the list.
		a_Layer.IsViewActive = false;
		m_Layers.Remove (a_Layer);
	}

	public void SwitchToView (ViewLayer a_Layer)
	{
		SwitchToViews (new List<ViewLayer> () { a_Layer });
	}

	public void SwitchToViews (List<ViewLayer> a_Layers)
	{
		// All other layers are turned off before the requested ones turn on, so no two views
		// overlap in activation order.
		m_Layers.ForEach (delegate (ViewLayer layer)
		{
			if (!a_Layers.Contains (layer))
			{
				layer.IsViewActive = false;
			}
		});

		a_Layers.ForEach (delegate (ViewLayer layer)
		{
			// Registering here lets a layer be shown even if it has not been enabled yet; AddOnce
			// prevents duplicates.
			Register (layer);
			layer.IsViewActive = true;
		});
	}

	// true if game should run in fullscreen
	public bool IsFullscreen
	{
		get { return DeepSingleton<Configuration>.Instance.IsFullscreen; }
		set
		{
			DeepSingleton<Configuration>.Instance.IsFullscreen = value;
			// The configuration value is stored before the screen mode is applied, and listeners
			// are told afterwards.
			Screen.fullScreen = value;

			if (OnFullscreenChanged != null)
			{
				OnFullscreenChanged (value);
			}
		}
	}

	// Sets the next resolution that is not below minimum screen width (hardcoded to 900)
	// Result is created by condensing list of resolutions
	// Given unique resolutions with different refresh rates, only the highest refresh rate is used
	// Given unique resolutions with different bit depth, duplicates are ignored
	public void SetNextResolution ()
	{
		// Condenses the list to one entry per width and height, keeping the highest refresh rate.
		List<Resolution> options = new List<Resolution> ();
		foreach (Resolution option in Screen.resolutions)
		{
			bool exists = options.Exists (r => r.width == option.width && r.height == option.height);
			if (exists)
			{
				Resolution existing = options.First (r => r.width == option.width && r.height == option.height);

				// if option's refresh rate is higher, replace existing
				if (option.refreshRate > existing.refreshRate)
				{
					options.Remove (existing);
					// Replacement moves the entry to the end, so list order can differ from the
					// order the display reports.
					options.Add (option);
				}
			}
			else
			{
				options.Add (option);
			}
		}

		options.RemoveAll (r => r.width < 900);

		// IndexOf compares refresh rate too, so a pending resolution not in the list gives -1 and
		// the cycle starts at index 0.
		int index = options.IndexOf (m_CurrentOrQueuedResolution);
		// Wraps to the first option after the last; with no options left after filtering this
		// divides by zero.
		index = (index + 1) % options.Count;

		if (m_Debug)
		{
			string list = string.Join (" | ", options.ConvertAll<string> (delegate (Resolution r) { return r.ToString (); }).ToArray ());
			Debug.Log ("SetNextResolution ApplyNextResolution is : " + m_CurrentOrQueuedResolution.ToString () + "\r\nnext index is : " + index + "\r\nlist is : " + list);
		}

		SetResolution (options[index], m_ApplyResolutionDelay);
	}

	// The game resolution (view dimensions)
	public void SetResolution (Resolution a_Resolution, float a_DelaySeconds = 0.0f)
	{
		// Simulate property setter
		if (m_Debug)
			Debug.Log ("SetResolution() called with " + a_Resolution.ToString ());
		m_CurrentOrQueuedResolution = a_Resolution;
		if (OnResolutionWillChange != null)
		{
			OnResolutionWillChange (a_Resolution);
		}
		if (m_ApplyResolutionCoroutine != null)
		{
			// Only the latest request survives, so rapid presses restart the wait and only the
			// final choice is applied.
			StopCoroutine (m_ApplyResolutionCoroutine);
			m_ApplyResolutionCoroutine = null;
		}
		m_ApplyResolutionCoroutine = StartCoroutine (WaitSetResolution (a_Resolution, a_DelaySeconds));
	}

	private IEnumerator WaitSetResolution (Resolution a_Resolution, float a_DelaySeconds = 0.0f)
	{
		yield return new WaitForSeconds (a_DelaySeconds);

		DeepSingleton<Configuration>.Instance.Resolution = a_Resolution;

		if (m_Debug)
			Debug.Log ("WaitSetResolution() set resolution to " + a_Resolution.ToString ());

		if (OnResolutionChanged != null)
		{
			OnResolutionChanged (a_Resolution);
		}
	}
}
