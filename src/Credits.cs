/*
 * Builds a credits column at start. Each entry is instantiated from the prefab of the heading data
 * matching its type and stacked downward under m_Parent by a running distance. Every entry adds
 * its heading's space above, image entries add their sprite height, and wrapped text entries add
 * their measured text height. When all entries are placed, m_Target is set above the parent by the
 * total distance plus m_ScrollExtra.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class CreditsEntry {
	public CreditsHeadingType m_Type;
	public SpeechProperties m_LocalizedText;
	public TextAsset m_PlainText;
	public bool m_AssembleTextList = false;
	public bool m_Wrap = false;
	public Sprite m_Sprite;
}

public class Credits : MonoBehaviour {
	public Transform m_Parent;
	public Transform m_Target;
	public float m_WrapWidth = 5;
	public float m_ScrollExtra = 3.8f;
	public List<CreditsHeadingData> m_Headings = new List<CreditsHeadingData>();
	public List<CreditsEntry> m_Entries = new List<CreditsEntry>();

	void Start () {
		Create();
	}

	void Create () {
		// Running depth below the parent in world units; each new entry is placed at this depth.
		float distance = 0;

		foreach (var entry in m_Entries) {
			CreditsHeadingData heading = m_Headings.Find((h) => h.m_Type == entry.m_Type);
			distance += heading.m_SpaceAboveHeading;

			var g = Instantiate(heading.m_Prefab, Vector3.down * distance, Quaternion.identity);
			g.transform.SetParent(m_Parent, false);

			if (entry.m_Type == CreditsHeadingType.Image) {
				var sr = g.GetComponent<SpriteRenderer>();
				sr.sprite = entry.m_Sprite;
				distance += sr.sprite.bounds.size.y;
				continue;
			}

			var tm = g.GetComponent<TextMesh>();
			if (entry.m_PlainText) {
				tm.text = entry.m_AssembleTextList ? AssembleTextList(entry.m_PlainText.text) : entry.m_PlainText.text;
			} else {
				// Without a plain text asset, the localized lines are read for Identity.One.
				tm.text = entry.m_LocalizedText.m_Lines.Get(Identity.One).Get();
			}

			if (entry.m_AssembleTextList) {
				tm.text = AssembleTextList(tm.text);
			}

			// Only wrapped entries add their text height, so an unwrapped text entry advances the
			// stack by its heading spacing alone.
			if (entry.m_Wrap) {
				var c = g.AddComponent<TextMeshController>();
				c.m_maxWidth = m_WrapWidth;
				c.enabled = true;
				c.Update();
				distance += c.TextHeight;
			}
		}

		m_Target.position = m_Parent.position + Vector3.up * (distance + m_ScrollExtra);
	}

	/// <summary>
	/// Strips carriage returns, then joins the lines with a spaced dot, so "A\r\nB" becomes "A  ·
	/// B".
	/// </summary>
	string AssembleTextList (string a_string) {
		a_string = a_string.Replace("\r", string.Empty);
		string[] lines = a_string.Split('\n');
		return string.Join("  ·  ", lines);
	}
}
