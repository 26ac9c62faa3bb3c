using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's settings, kept across runs in PlayerPrefs and written on every change: sound, music,
/// language, display and the input codes of each controller button. Default input codes ship in
/// Resources/Input/Defaults, one "id|code code" line per button id.
/// </summary>
public class Configuration : DeepSingleton<Configuration>
{
	private const string m_SoundKey = "Configuration.SoundEnabled";
	private const string m_MusicKey = "Configuration.MusicEnabled";
	private const string m_LanguageKey = "Configuration.LanguageCode";
	private const string m_FullscreenKey = "Configuration.IsFullscreen";
	private const string m_ResolutionWidthKey = "Configuration.Resolution.Width";
	private const string m_ResolutionHeightKey = "Configuration.Resolution.Height";
	private const string m_ResolutionRefreshKey = "Configuration.Resolution.RefreshRate";
	private const string m_SkipCoopSplashKey = "Configuration.SkipCoopSplash";
	/// <summary>
	/// Input codes of a button id are stored under this prefix plus the id, space separated.
	/// </summary>
	private const string m_InputKeyPrefix = "Configuration.Input.";
	/// <summary>
	/// Every button id ever bound, space separated, so a reset finds bindings of earlier runs.
	/// </summary>
	private const string m_InputIdsKey = "Configuration.InputIds";

	private static readonly char[] m_CodeSeparators = new char[] { ' ', '\t' };

	[SerializeField] private string m_DefaultsPath = "Input/Defaults";

	/// <summary>
	/// Default codes per button id, read from the defaults file on first need.
	/// </summary>
	private Dictionary<string, List<string>> m_Defaults = null;
	/// <summary>
	/// Every id known: those in the defaults file, then any bound in this run or an earlier one.
	/// </summary>
	private List<string> m_KnownIds = new List<string>();

	public bool SoundEnabled
	{
		get { return GetBool(m_SoundKey, true); }
		set { SetBool(m_SoundKey, value); }
	}

	public bool MusicEnabled
	{
		get { return GetBool(m_MusicKey, true); }
		set { SetBool(m_MusicKey, value); }
	}

	/// <summary>
	/// The language the player chose; empty when none was chosen, so Language detects one.
	/// </summary>
	public string LanguageCode
	{
		get { return PlayerPrefs.GetString(m_LanguageKey, string.Empty); }
		set
		{
			PlayerPrefs.SetString(m_LanguageKey, value ?? string.Empty);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Until set, follows the screen's current mode.
	/// </summary>
	public bool IsFullscreen
	{
		get { return GetBool(m_FullscreenKey, Screen.fullScreen); }
		set { SetBool(m_FullscreenKey, value); }
	}

	/// <summary>
	/// Until set, the screen's current resolution. Setting it applies it to the screen too.
	/// </summary>
	public Resolution Resolution
	{
		get
		{
			if (!PlayerPrefs.HasKey(m_ResolutionWidthKey) || !PlayerPrefs.HasKey(m_ResolutionHeightKey))
			{
				return Screen.currentResolution;
			}

			Resolution resolution = new Resolution();
			resolution.width = PlayerPrefs.GetInt(m_ResolutionWidthKey, 0);
			resolution.height = PlayerPrefs.GetInt(m_ResolutionHeightKey, 0);
			resolution.refreshRate = PlayerPrefs.GetInt(m_ResolutionRefreshKey, 0);
			return resolution;
		}
		set
		{
			PlayerPrefs.SetInt(m_ResolutionWidthKey, value.width);
			PlayerPrefs.SetInt(m_ResolutionHeightKey, value.height);
			PlayerPrefs.SetInt(m_ResolutionRefreshKey, value.refreshRate);
			PlayerPrefs.Save();
			Screen.SetResolution(value.width, value.height, IsFullscreen);
		}
	}

	public bool SkipCoopSplash
	{
		get { return GetBool(m_SkipCoopSplashKey, false); }
		set { SetBool(m_SkipCoopSplashKey, value); }
	}

	protected override void Awake()
	{
		base.Awake();
		LoadDefaults();
	}

	/// <summary>
	/// The codes bound to a button id such as "keyboard.primary": the player's own if set, else the
	/// defaults, else none. The list is a copy.
	/// </summary>
	public List<string> GetInputCodes(string a_Id)
	{
		if (string.IsNullOrEmpty(a_Id))
		{
			return new List<string>();
		}

		string key = m_InputKeyPrefix + a_Id;
		if (PlayerPrefs.HasKey(key))
		{
			return SplitCodes(PlayerPrefs.GetString(key, string.Empty));
		}

		List<string> defaults;
		if (LoadDefaults().TryGetValue(a_Id, out defaults))
		{
			return new List<string>(defaults);
		}
		return new List<string>();
	}

	/// <summary>
	/// Binds the codes to a button id, replacing what it had.
	/// </summary>
	public void SetInputCodes(string a_Id, List<string> a_Codes)
	{
		if (string.IsNullOrEmpty(a_Id))
		{
			return;
		}

		List<string> codes = a_Codes == null ? new List<string>() : a_Codes.Where(c => !string.IsNullOrEmpty(c) && c.Trim().Length > 0).Select(c => c.Trim()).ToList();
		PlayerPrefs.SetString(m_InputKeyPrefix + a_Id, string.Join(" ", codes.ToArray()));
		AddKnownId(a_Id);
		PlayerPrefs.SetString(m_InputIdsKey, string.Join(" ", m_KnownIds.ToArray()));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Takes the codes off every button of the controller's configuration, so a code about to be
	/// bound to one button is bound nowhere else in that configuration.
	/// </summary>
	public void UnmapInputCodes(IController a_Controller, List<string> a_Codes)
	{
		if (!a_Controller || a_Codes == null || a_Codes.Count == 0)
		{
			return;
		}

		LoadDefaults();
		string prefix = a_Controller.ConfigurationName + ".";
		foreach (string id in m_KnownIds.ToList())
		{
			// Only the configuration's own buttons: "keyboard.up", not "keyboard.extra.up".
			if (!id.StartsWith(prefix, StringComparison.Ordinal) || id.IndexOf('.', prefix.Length) != -1)
			{
				continue;
			}

			List<string> codes = GetInputCodes(id);
			if (codes.RemoveAll(c => a_Codes.Contains(c)) > 0)
			{
				SetInputCodes(id, codes);
			}
		}
	}

	/// <summary>
	/// Forgets every setting, so each reads its default again.
	/// </summary>
	public void ResetAll()
	{
		LoadDefaults();
		PlayerPrefs.DeleteKey(m_SoundKey);
		PlayerPrefs.DeleteKey(m_MusicKey);
		PlayerPrefs.DeleteKey(m_LanguageKey);
		PlayerPrefs.DeleteKey(m_FullscreenKey);
		PlayerPrefs.DeleteKey(m_ResolutionWidthKey);
		PlayerPrefs.DeleteKey(m_ResolutionHeightKey);
		PlayerPrefs.DeleteKey(m_ResolutionRefreshKey);
		PlayerPrefs.DeleteKey(m_SkipCoopSplashKey);
		m_KnownIds.ForEach(id => PlayerPrefs.DeleteKey(m_InputKeyPrefix + id));
		PlayerPrefs.DeleteKey(m_InputIdsKey);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Sends the audio, language and display settings as configuration design events.
	/// </summary>
	public void SendAnalytics()
	{
		Analytics analytics = DeepSingleton<Analytics>.Instance;
		analytics.SendDesignMessage(Analytics.AssembleEventID(EventCategory.CONFIGURATION, ConfigurationCategory.AUDIO, "sound"), SoundEnabled.ToString());
		analytics.SendDesignMessage(Analytics.AssembleEventID(EventCategory.CONFIGURATION, ConfigurationCategory.AUDIO, "music"), MusicEnabled.ToString());

		// The language in use, which is the chosen one or else the detected one.
		string language = DeepSingleton<Language>.Instantiated ? DeepSingleton<Language>.Instance.LanguageCode : LanguageCode;
		analytics.SendDesignMessage(Analytics.AssembleEventID(EventCategory.CONFIGURATION, ConfigurationCategory.LANGUAGE), language);

		Resolution resolution = Resolution;
		analytics.SendDesignMessage(Analytics.AssembleEventID(EventCategory.CONFIGURATION, ConfigurationCategory.RESOLUTION),
			Analytics.AssembleValue(resolution.width + "x" + resolution.height, IsFullscreen ? "fullscreen" : "windowed"));
	}

	private Dictionary<string, List<string>> LoadDefaults()
	{
		if (m_Defaults != null)
		{
			return m_Defaults;
		}

		m_Defaults = new Dictionary<string, List<string>>();
		TextAsset asset = Resources.Load<TextAsset>(m_DefaultsPath);
		if (asset == null)
		{
			Debug.LogWarning("Configuration found no default input codes at " + m_DefaultsPath + ".");
			return m_Defaults;
		}

		foreach (string rawLine in Helpers.GetLines(asset.text, false))
		{
			string line = rawLine.Trim();
			int bar = line.IndexOf('|');
			if (bar <= 0)
			{
				continue;
			}

			string id = line.Substring(0, bar).Trim();
			m_Defaults[id] = SplitCodes(line.Substring(bar + 1));
			AddKnownId(id);
		}
		SplitCodes(PlayerPrefs.GetString(m_InputIdsKey, string.Empty)).ForEach(AddKnownId);
		return m_Defaults;
	}

	private void AddKnownId(string a_Id)
	{
		if (!m_KnownIds.Contains(a_Id))
		{
			m_KnownIds.Add(a_Id);
		}
	}

	private static List<string> SplitCodes(string a_Codes)
	{
		return a_Codes.Split(m_CodeSeparators, StringSplitOptions.RemoveEmptyEntries).ToList();
	}

	private static bool GetBool(string a_Key, bool a_Default)
	{
		return PlayerPrefs.GetInt(a_Key, a_Default ? 1 : 0) != 0;
	}

	private static void SetBool(string a_Key, bool a_Value)
	{
		PlayerPrefs.SetInt(a_Key, a_Value ? 1 : 0);
		PlayerPrefs.Save();
	}
}
