using UnityEngine;

/// <summary>
/// Puts a TextMesh in the current language when enabled and on each UpdateText: the text of m_Id
/// (when set) and the language's replacement for the original font, scaled by the replacement's
/// scale.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class LocalisedText : MonoBehaviour
{
	[Tooltip("Localisation ID of the text. Leave empty when the text is set from elsewhere.")]
	public string m_Id = string.Empty;

	private TextMesh m_TextMesh = null;
	private Font m_OriginalFont = null;
	private float m_OriginalCharacterSize = 1f;

	private void Awake()
	{
		Setup();
	}

	private void OnEnable()
	{
		UpdateText();
	}

	/// <summary>
	/// Applies the current language's font and, with an ID, its text.
	/// </summary>
	public void UpdateText()
	{
		Setup();
		if (m_TextMesh == null || !DeepSingleton<Language>.Instantiated)
		{
			return;
		}
		Language language = DeepSingleton<Language>.Instance;

		if (m_OriginalFont != null)
		{
			FontReplacementOption option = language.ReplaceFont(m_OriginalFont);
			if (option != null && option.ReplacementFont != null)
			{
				m_TextMesh.font = option.ReplacementFont;
				m_TextMesh.characterSize = m_OriginalCharacterSize * option.RepacementScale;
			}
		}

		if (!string.IsNullOrEmpty(m_Id))
		{
			m_TextMesh.text = language.Get(m_Id);
		}
	}

	/// <summary>
	/// Remembers the font and size the text was made with, once.
	/// </summary>
	private void Setup()
	{
		if (m_TextMesh != null)
		{
			return;
		}
		m_TextMesh = GetComponent<TextMesh>();
		if (m_TextMesh != null)
		{
			m_OriginalFont = m_TextMesh.font;
			m_OriginalCharacterSize = m_TextMesh.characterSize;
		}
	}
}
