using System;
using System.Text;
using UnityEngine;

using Steamworks;

[DisallowMultipleComponent]
public class SteamManager : DeepSingleton<SteamManager>
{
	/// <summary>
	/// Static, so it lives on when the object is destroyed; a second Awake in the same session
	/// throws.
	/// </summary>
	private static bool s_EverInialized;

	public static bool Initialized
	{
		get
		{
			return Instance.m_bInitialized;
		}
	}

	private bool m_bInitialized;
	private SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;
	
	private static void SteamAPIDebugTextHook(int nSeverity, StringBuilder pchDebugText)
	{
		Debug.LogWarning(pchDebugText);
	}

	protected override void Awake()
	{
		// Only one instance of SteamManager at a time!
		base.Awake();

		if (s_EverInialized)
		{
			// This is almost always an error.
			// The most common case of this happening is when SteamManager gets destroyed,
			// because of Application.Quit(), and then some Steamworks code in some other OnDestroy runs afterwards,
			// you'll get to this point. Steamworks is no longer initialized, and you have to wait until the next launch to use it again.
			const string message = "Tried to Initialize the SteamAPI twice in one session!";
			throw new System.Exception(message);
		}

		// Kept across scene loads so SteamAPI stays initialized and its callbacks keep running.
		DontDestroyOnLoad(gameObject);

		if (!Packsize.Test())
		{
			Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", this);
		}

		if (!DllCheck.Test())
		{
			Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", this);
		}

		try
		{
			// If Steam is not running or the game wasn't started through Steam, SteamAPI_RestartAppIfNecessary starts the
			// Steam client and also launches this game again if the User owns it. This can act as a rudimentary form of DRM.
			if (SteamAPI.RestartAppIfNecessary((AppId_t)0u))
			{
				Application.Quit();
				return;
			}
		}
		catch (System.DllNotFoundException e)
		{ // We catch this exception here, as it will be the first occurence of it.
			Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, this);

			Application.Quit();
			return;
		}

		// Initializes the Steamworks API.
		// If this returns false then this indicates one of the following conditions:
		// [*] The Steam client isn't running. A running Steam client is required to provide implementations of the various Steamworks interfaces.
		// [*] The Steam client couldn't determine the App ID of game. If you're running your application from the executable or debugger directly then you must have a [code-inline]steam_appid.txt[/code-inline] in your game directory next to the executable, with your app ID in it and nothing else. Steam will look for this file in the current working directory. If you are running your executable from a different directory you may need to relocate the [code-inline]steam_appid.txt[/code-inline] file.
		// [*] Your application is not running under the same OS user context as the Steam client, such as a different user or administration access level.
		// [*] Ensure that you own a license for the App ID on the currently active Steam account. Your game must show up in your Steam library.
		// [*] Your App ID is not completely set up, i.e. in Release State: Unavailable, or it's missing default packages.
		// Valve's documentation for this is located here:
		// https://partner.steamgames.com/doc/sdk/api#initialization_and_shutdown
		m_bInitialized = SteamAPI.Init();
		if (!m_bInitialized)
		{
			Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.", this);

			return;
		}

		Steamworks.SteamController.Init();

		// Set only after a successful Init; a failed Init leaves later attempts free to try again.
		s_EverInialized = true;
	}

	// This should only ever get called on first load and after an Assembly reload, You should never Disable the Steamworks Manager yourself.
	protected override void OnEnable()
	{
		base.OnEnable();

		// Init runs in Awake, before OnEnable, so the hook is set only when that Init succeeded.
		if (!m_bInitialized)
		{
			return;
		}

		// The delegate is kept in a field so it stays alive while native code holds it.
		if (m_SteamAPIWarningMessageHook == null)
		{
			// Set up our callback to receive warning messages from Steam.
			// You must launch with "-debug_steamapi" in the launch args to receive warnings.
			m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
			SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
		}
	}

	private void OnDestroy()
	{
		if (!m_bInitialized)
		{
			return;
		}

		// The controller is shut down before the API that it relies on.
		Steamworks.SteamController.Shutdown();

		// 'Steam_Shutdown' will throw a CallbackUnregistrationFailureExeption on shutdown if you have not freed your CallbackHandles.
		// Steam_Shutdown is generally the last thing that gets called in an application, so this usually will not come up as an issue.
		SteamAPI.Shutdown();
	}

	// Update is called once per frame
	private void Update()
	{
		// RunCallbacks needs a successful Init, so it is skipped until then.
		if (!m_bInitialized)
		{
			return;
		}

		// Run Steam client callbacks
		SteamAPI.RunCallbacks();
	}
}
