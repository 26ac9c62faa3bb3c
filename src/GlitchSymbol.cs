/*
 * Shows a letter that changes at random intervals and fades along an alpha curve over its
 * lifetime, then destroys itself. Set has to run after Awake, because it writes to the renderer
 * that Awake caches.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class GlitchSymbol : MonoBehaviour {
	[SerializeField] Vector2 m_TimeToNext = new Vector2(0.2f, 0.6f);
	[SerializeField] AnimationCurve m_Transparency = new AnimationCurve();

	MeshRenderer m_Renderer;
	TextMesh m_Text;
	float m_NextTime = 0;
	float m_LiveTime;
	float m_Time;

	void Awake () {
		m_Text = GetComponent<TextMesh>();
		m_Renderer = GetComponent<MeshRenderer>();
	}

	public void Set (string a_SortingLayer, int a_Layer, float a_LiveTime) {
		m_LiveTime = a_LiveTime;
		m_Time = 0;
		m_Renderer.sortingLayerName = a_SortingLayer;
		gameObject.layer = a_Layer;
	}

	void Update () {
		m_Time += Time.deltaTime;
		if (m_Time > m_LiveTime) {
			Destroy(gameObject);
		}

		m_NextTime -= Time.deltaTime;
		// Each change waits a random time drawn from m_TimeToNext.
		if (m_NextTime <= 0) {
			m_NextTime = Dice.Random(m_TimeToNext);
			int randomSelect = Dice.Range(0, DeepSingleton<Storyteller>.Instance.m_RandomLetterString.Length - 1);
			m_Text.text = Helpers.GetRandomChar(Helpers.RandomCharType.LETTER, randomSelect);
		}

		Color c = m_Renderer.material.GetColor("_Color");
		// Age is normalised to 0..1, so with a 2 second life, 0.5 seconds in evaluates the curve
		// at 0.25.
		float lerp = Mathf.InverseLerp(0, m_LiveTime, m_Time);
		c.a = m_Transparency.Evaluate(lerp);
		m_Renderer.material.SetColor("_Color", c);
	}

	void OnDestroy () {
		// The per-instance copy made by accessing material goes with the symbol.
		Destroy(m_Renderer.material);
	}
}
