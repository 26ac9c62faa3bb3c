using UnityEngine;

/// <summary>
/// Blurs what lies behind a view (pause, micro). RunBlur eases the blur amount towards shown or
/// hidden over m_Time seconds of real time and writes it to the renderer's material.
/// </summary>
public class BackgroundEffect : MonoBehaviour
{
	[Tooltip("Seconds a full fade in or out takes.")]
	public float m_Time = 0.5f;
	[Tooltip("Blur amount when shown.")]
	public float m_BlurShown = 1f;
	public string m_BlurProperty = "_Blur";

	private float m_Blur = 0f;
	private float m_BlurTarget = 0f;

	/// <summary>
	/// Starts fading the blur in (a_Show) or out. A fade already running turns round from where it
	/// is.
	/// </summary>
	public void RunBlur(bool a_Show)
	{
		m_BlurTarget = a_Show ? m_BlurShown : 0f;
	}

	protected virtual void Update()
	{
		// Time.deltaTime keeps running while the game is paused, so the pause blur still fades.
		float blur = Step(m_Blur, m_BlurTarget, m_BlurShown, Time.deltaTime);
		if (blur != m_Blur)
		{
			m_Blur = blur;
			SetMaterialFloat(m_BlurProperty, m_Blur);
		}
	}

	/// <summary>
	/// Moves a_Value towards a_Target at a rate that covers a_Full in m_Time seconds.
	/// </summary>
	protected float Step(float a_Value, float a_Target, float a_Full, float a_DeltaTime)
	{
		if (m_Time <= 0f)
		{
			return a_Target;
		}
		return Mathf.MoveTowards(a_Value, a_Target, Mathf.Abs(a_Full) / m_Time * a_DeltaTime);
	}

	protected void SetMaterialFloat(string a_Property, float a_Value)
	{
		Renderer renderer = GetComponent<Renderer>();
		if (renderer && renderer.sharedMaterial != null)
		{
			renderer.sharedMaterial.SetFloat(a_Property, a_Value);
		}
	}
}
