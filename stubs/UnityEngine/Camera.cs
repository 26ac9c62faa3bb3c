// Stand-in for the Unity engine (UnityEngine): Camera, with real orthographic (and perspective) conversions between world, viewport and screen points. Renders nothing.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float m_Aspect = -1f;

        /// <summary>The first enabled camera tagged "MainCamera"; failing that, the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera fallback = null;
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (!camera.isActiveAndEnabled)
                    {
                        continue;
                    }
                    if (camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                    if (fallback == null)
                    {
                        fallback = camera;
                    }
                }
                return fallback;
            }
        }

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public RenderTexture targetTexture { get; set; }

        /// <summary>Part of the screen drawn to, in viewport units (the whole screen by default).</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        /// <summary>Part of the screen (or target texture) drawn to, in pixels.</summary>
        public Rect pixelRect
        {
            get
            {
                float width = targetTexture != null ? targetTexture.width : Screen.width;
                float height = targetTexture != null ? targetTexture.height : Screen.height;
                Rect viewport = rect;
                return new Rect(viewport.x * width, viewport.y * height, viewport.width * width, viewport.height * height);
            }
        }

        public int pixelWidth { get { return (int)Math.Round(pixelRect.width); } }
        public int pixelHeight { get { return (int)Math.Round(pixelRect.height); } }

        /// <summary>Width over height: from the pixel size unless set.</summary>
        public float aspect
        {
            get
            {
                if (m_Aspect > 0f)
                {
                    return m_Aspect;
                }
                Rect pixels = pixelRect;
                return pixels.height > 0f ? pixels.width / pixels.height : 1f;
            }
            set { m_Aspect = value; }
        }

        /// <summary>Nothing is drawn: a target texture is only cleared to the background colour.</summary>
        public void Render()
        {
            if (targetTexture != null)
            {
                targetTexture.Clear(backgroundColor);
            }
        }

        /// <summary>Half the view's height, in world units, at a_Distance in front of the camera.</summary>
        private float HalfHeightAt(float a_Distance)
        {
            if (orthographic)
            {
                return orthographicSize;
            }
            return a_Distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        /// <summary>Viewport point (0..1 across the view, z = distance in front of the camera) to world.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            float halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>World point to viewport (0..1 across the view, z = distance in front of the camera).</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeightAt(local.z);
            float halfWidth = halfHeight * aspect;
            if (halfHeight == 0f || halfWidth == 0f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(local.x / (2f * halfWidth) + 0.5f, local.y / (2f * halfHeight) + 0.5f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect pixels = pixelRect;
            float x = pixels.width != 0f ? (position.x - pixels.x) / pixels.width : 0f;
            float y = pixels.height != 0f ? (position.y - pixels.y) / pixels.height : 0f;
            return new Vector3(x, y, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect pixels = pixelRect;
            return new Vector3(pixels.x + position.x * pixels.width, pixels.y + position.y * pixels.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }
    }
}
