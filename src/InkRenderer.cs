using UnityEngine;

/// <summary>
/// Draws an ink shape up to m_Percent (0 to 1) of its length by writing the value to the
/// material's _Percent, which the ink shader reads.
/// </summary>
[ExecuteInEditMode]
public class InkRenderer : MonoBehaviour
{
	[Range(0f, 1f)]
	public float m_Percent = 1f;
	public string m_Property = "_Percent";

	private float m_AppliedPercent = -1f;

	private void Update()
	{
		if (m_Percent == m_AppliedPercent)
		{
			return;
		}
		Renderer renderer = GetComponent<Renderer>();
		if (renderer && renderer.sharedMaterial != null)
		{
			renderer.sharedMaterial.SetFloat(m_Property, m_Percent);
			m_AppliedPercent = m_Percent;
		}
	}
}
