using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Wraps its TextMesh's text at m_maxWidth by putting line breaks between words, and measures the
/// text. Measuring uses a plain monospace metric, since no font is rasterised: a line is
/// characterSize * fontSize / 10 world units high (fontSize 0 counts as 16, the usual default)
/// times lineSpacing, and every character is half a line height wide. The object's scale is left
/// out, so a bubble that is scaled to zero while it pops up still measures its text.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class TextMeshController : MonoBehaviour
{
	/// <summary>
	/// Widest a line may be in world units; zero or less turns wrapping off.
	/// </summary>
	public float m_maxWidth = 5f;

	private const int c_DefaultFontSize = 16;

	private TextMesh m_TextMesh = null;
	private string m_MeasuredText = null;
	private float m_MeasuredMaxWidth = 0f;
	private float m_TextWidth = 0f;
	private float m_TextHeight = 0f;

	/// <summary>
	/// Width of the longest line, as of the last Update.
	/// </summary>
	public float TextWidth { get { return m_TextWidth; } }

	/// <summary>
	/// Height of all lines, as of the last Update.
	/// </summary>
	public float TextHeight { get { return m_TextHeight; } }

	/// <summary>
	/// Wraps and measures the text when it or m_maxWidth changed. Public so callers that just set
	/// the text can measure it at once.
	/// </summary>
	public void Update()
	{
		if (m_TextMesh == null)
		{
			m_TextMesh = GetComponent<TextMesh>();
			if (m_TextMesh == null)
			{
				return;
			}
		}

		string text = m_TextMesh.text ?? string.Empty;
		if (text == m_MeasuredText && m_maxWidth == m_MeasuredMaxWidth)
		{
			return;
		}

		float charWidth = CharacterWidth();
		string wrapped = Wrap(text, charWidth);
		if (wrapped != text)
		{
			m_TextMesh.text = wrapped;
		}

		string[] lines = wrapped.Split('\n');
		int longest = 0;
		foreach (string line in lines)
		{
			longest = Mathf.Max(longest, line.TrimEnd('\r').Length);
		}
		m_TextWidth = longest * charWidth;
		m_TextHeight = wrapped.Length == 0 ? 0f : lines.Length * LineHeight();
		m_MeasuredText = wrapped;
		m_MeasuredMaxWidth = m_maxWidth;
	}

	private float EmSize()
	{
		int fontSize = m_TextMesh.fontSize > 0 ? m_TextMesh.fontSize : c_DefaultFontSize;
		return m_TextMesh.characterSize * fontSize * 0.1f;
	}

	private float LineHeight()
	{
		return EmSize() * m_TextMesh.lineSpacing;
	}

	private float CharacterWidth()
	{
		return EmSize() * 0.5f;
	}

	/// <summary>
	/// Greedy word wrap. Existing line breaks are kept; a word longer than a line gets a line of
	/// its own and is not split.
	/// </summary>
	private string Wrap(string a_Text, float a_CharWidth)
	{
		if (m_maxWidth <= 0f || a_CharWidth <= 0f)
		{
			return a_Text;
		}
		int maxChars = Mathf.Max(1, Mathf.FloorToInt(m_maxWidth / a_CharWidth + 0.0001f));

		string[] paragraphs = a_Text.Split('\n');
		bool fits = true;
		foreach (string paragraph in paragraphs)
		{
			fits &= paragraph.TrimEnd('\r').Length <= maxChars;
		}
		if (fits)
		{
			return a_Text;
		}

		StringBuilder result = new StringBuilder();
		for (int p = 0; p < paragraphs.Length; ++p)
		{
			if (p > 0)
			{
				result.Append('\n');
			}

			List<string> words = new List<string>(paragraphs[p].Split(' '));
			int lineLength = 0;
			bool lineStarted = false;
			foreach (string word in words)
			{
				if (word.Length == 0 && lineStarted)
				{
					// Runs of spaces fold into the single space between words.
					continue;
				}
				if (lineStarted && lineLength + 1 + word.Length > maxChars)
				{
					result.Append('\n');
					lineLength = 0;
					lineStarted = false;
				}
				if (lineStarted)
				{
					result.Append(' ');
					lineLength += 1;
				}
				result.Append(word);
				lineLength += word.Length;
				lineStarted = true;
			}
		}
		return result.ToString();
	}
}
