/*
 * Turns on the watercolor screen effect at start. Each time m_Test is ticked, it renders the main
 * camera once into a texture and scatters line prefabs over dark pixels. Each placed line is laid
 * horizontal or vertical according to the nearby pixels, moved to world space at z 0, and parented
 * to the nearest SpriteRenderer. The test then unticks itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DebugTestWatercolor : MonoBehaviour
{
	public bool m_Test = false;

	public GameObject m_LinePrefab;
	public int m_LineCount = 100;

	void Start()
	{
		DeepSingleton<DireEffects>.Instance.SetEffectEnabled(DireEffects.Type.WatercolorScreen, true);
	}

	void Update()
	{
		if (m_Test)
		{
			Camera camera = Camera.main;
			// Render target sized to the camera in pixels with a 24-bit depth buffer. The camera
			// points at it only for this one Render call.
			RenderTexture renderTexture = new RenderTexture(camera.pixelWidth, camera.pixelHeight, 24);
			camera.targetTexture = renderTexture;
			camera.Render();
			camera.targetTexture = null;

			// ReadPixels copies from the active render texture, so that texture is set just before
			// the read and cleared right after.
			RenderTexture.active = renderTexture;
			Texture2D texture2D = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);
			texture2D.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
			texture2D.Apply();
			RenderTexture.active = null;
			Object.Destroy(renderTexture);

			List<SpriteRenderer> spriteRenderers = Object.FindObjectsOfType<SpriteRenderer>().ToList();

			// i grows only when a line is placed; at most one try per screen pixel, so a screen with
			// few or no dark lines gets fewer lines instead of hanging.
			for (int i = 0, tries = 0; i < m_LineCount && tries < camera.pixelWidth * camera.pixelHeight; tries++)
			{
				Vector2 screenSpace = new Vector2(Dice.Range(0, camera.pixelWidth), Dice.Range(0, camera.pixelHeight));

				float grayscale = texture2D.GetPixel((int)screenSpace.x, (int)screenSpace.y).grayscale;

				// Only near-black pixels (grayscale under 0.2) seed a line. The two 11-pixel scans
				// below reject a direction if any pixel within 5 of the seed is brighter than 0.5.
				if (grayscale < .2f)
				{
					bool xLine = true;
					bool yLine = true;

					// boxcast in x and y directions to determine bounds
					for (int x = -5; x <= 5; x++)
					{
						grayscale = texture2D.GetPixel((int)screenSpace.x + x, (int)screenSpace.y).grayscale;
						if (grayscale > .5f)
						{
							xLine = false;
							break;
						}
					}

					for (int y = -5; y <= 5; y++)
					{
						grayscale = texture2D.GetPixel((int)screenSpace.x, (int)screenSpace.y + y).grayscale;
						if (grayscale > .5f)
						{
							yLine = false;
							break;
						}
					}

					if (xLine || yLine)
					{
						GameObject line = GameObject.Instantiate(m_LinePrefab);

						// When both scans pass, xLine wins and the line is laid at 0 degrees; a
						// line gets 90 degrees only when the vertical scan alone passes.
						Helpers.SetAngle(line.transform, xLine ? 0 : 90);

						Vector3 worldSpace = camera.ScreenToWorldPoint(screenSpace);
						// Forces every line onto the z = 0 plane.
						worldSpace.z = 0;
						line.transform.position = worldSpace;

						// Aggregate keeps whichever renderer is closer in 3D, which yields the
						// nearest one. It throws if the scene has no SpriteRenderer.
						SpriteRenderer closestSpriteRender = spriteRenderers.Aggregate((s1, s2) => Vector3.Distance(s1.transform.position, worldSpace) < Vector3.Distance(s2.transform.position, worldSpace) ? s1 : s2);

						line.transform.parent = closestSpriteRender.transform;

						i++;
					}
				}
			}

			Object.Destroy(texture2D);

			// Unticks the box so the capture and scatter run once per tick.
			m_Test = false;
		}
	}
}
