/*
 * Runs in edit mode as well as play mode. Each frame it turns on the MICRO_INK shader keyword and
 * pushes the slider percent and the ink texture as global shader values.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DebugTestMicroInk : MonoBehaviour
{
	[SerializeField]
	Texture2D m_MicroInk;

	[SerializeField]
	[Range(0, 1)]
	float m_Percent;

	void Start()
	{
	}

	void Update()
	{
		Shader.DisableKeyword("MICRO_INK");
		Shader.EnableKeyword("MICRO_INK");

		Shader.SetGlobalFloat("_MicroPercent", m_Percent);
		Shader.SetGlobalTexture("_MicroInkTex", m_MicroInk);
	}
}
