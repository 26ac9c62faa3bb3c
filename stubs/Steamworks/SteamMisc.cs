// Stand-in for the Steam client and Steamworks.NET binding (Steamworks): constants, results, apps, utils, client hook and the binding self-tests. No Steam connection.
using System.Text;

namespace Steamworks
{
    public static class Constants
    {
        public const int STEAM_CONTROLLER_MAX_COUNT = 16;
    }

    /// <summary>Result codes of Steam calls.</summary>
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultFail = 2,
    }

    public static class SteamApps
    {
        /// <summary>The language the user runs the game in; always "english".</summary>
        public static string GetCurrentGameLanguage()
        {
            return "english";
        }
    }

    public static class SteamUtils
    {
        /// <summary>The app id Steam runs; 0 (no id) as no Steam client started the game.</summary>
        public static AppId_t GetAppID()
        {
            return (AppId_t)0u;
        }
    }

    /// <summary>Receives Steam's warning messages: severity and text.</summary>
    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

    public static class SteamClient
    {
        /// <summary>Ignores the hook; the stand-in has no warnings to send to it.</summary>
        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction)
        {
        }
    }

    /// <summary>Struct packing check of the binding; always passes.</summary>
    public static class Packsize
    {
        public static bool Test()
        {
            return true;
        }
    }

    /// <summary>Native library version check of the binding; always passes.</summary>
    public static class DllCheck
    {
        public static bool Test()
        {
            return true;
        }
    }
}
