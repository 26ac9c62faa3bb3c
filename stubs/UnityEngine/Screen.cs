// Stand-in for the Unity engine (UnityEngine): Screen, Resolution and Cursor, plain values with no window behind them. Draws nothing.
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

    /// <summary>The (imaginary) display: 1920 x 1080 at 60 Hz unless SetResolution changes it.</summary>
    public static class Screen
    {
        private static int s_Width = 1920;
        private static int s_Height = 1080;

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        public static bool fullScreen { get; set; } = true;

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

        internal static void ResetState()
        {
            s_Width = 1920;
            s_Height = 1080;
            fullScreen = true;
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
