using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one line, picked at random, from m_Lines and the lines of m_Text in this object's
/// TextMesh. With m_ReadFromIndex zero or more, that line is shown instead (wrapping past the end).
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class RandomText : MonoBehaviour
{
	public List<string> m_Lines = new List<string>();
	[Tooltip("Optional text whose non-empty lines are added to m_Lines.")]
	public TextAsset m_Text;
	[Tooltip("Index of the line to show; negative picks at random.")]
	public int m_ReadFromIndex = -1;

	private void Start()
	{
		Refresh();
	}

	/// <summary>
	/// Picks the line again and writes it to the TextMesh.
	/// </summary>
	public void Refresh()
	{
		TextMesh textMesh = GetComponent<TextMesh>();
		List<string> lines = Lines();
		if (textMesh == null || lines.Count == 0)
		{
			return;
		}

		if (m_ReadFromIndex >= 0)
		{
			textMesh.text = lines[m_ReadFromIndex % lines.Count];
		}
		else
		{
			textMesh.text = lines.PickRandom();
		}
	}

	private List<string> Lines()
	{
		List<string> lines = new List<string>(m_Lines);
		if (m_Text)
		{
			foreach (string line in m_Text.text.Replace("\r", string.Empty).Split('\n'))
			{
				if (line.Trim() != string.Empty)
				{
					lines.Add(line);
				}
			}
		}
		return lines;
	}
}
