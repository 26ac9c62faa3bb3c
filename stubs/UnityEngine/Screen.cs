// Stand-in for the Unity engine (UnityEngine): Screen (its mode kept in PlayerPrefs between runs), Resolution and Cursor, with no window behind them. Draws nothing.
namespace UnityEngine
{
    /// <summary>A display mode.</summary>
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    /// <summary>
    /// The (imaginary) display, 1920 x 1080 at 60 Hz. The game starts fullscreen at that size; as the
    /// engine does, the mode last set (SetResolution, fullScreen) is kept in PlayerPrefs and the next
    /// run starts in it.
    /// </summary>
    public static class Screen
    {
        private const string WidthKey = "Screenmanager Resolution Width";
        private const string HeightKey = "Screenmanager Resolution Height";
        private const string FullscreenKey = "Screenmanager Is Fullscreen mode";

        public static int width
        {
            get { return PlayerPrefs.GetInt(WidthKey, 1920); }
        }

        public static int height
        {
            get { return PlayerPrefs.GetInt(HeightKey, 1080); }
        }

        public static bool fullScreen
        {
            get { return PlayerPrefs.GetInt(FullscreenKey, 1) != 0; }
            set { PlayerPrefs.SetInt(FullscreenKey, value ? 1 : 0); }
        }

        /// <summary>The desktop mode (1920 x 1080 @ 60Hz).</summary>
        public static Resolution currentResolution
        {
            get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; }
        }

        /// <summary>Modes the display offers, smallest first.</summary>
        public static Resolution[] resolutions
        {
            get
            {
                int[,] sizes = { { 1280, 720 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 } };
                Resolution[] result = new Resolution[sizes.GetLength(0)];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = new Resolution { width = sizes[i, 0], height = sizes[i, 1], refreshRate = 60 };
                }
                return result;
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            PlayerPrefs.SetInt(WidthKey, width);
            PlayerPrefs.SetInt(HeightKey, height);
            fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2
    }

    /// <summary>Mouse cursor state, held only.</summary>
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }

        public static bool visible { get; set; } = true;
    }
}
