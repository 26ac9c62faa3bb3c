/*
 * Named list of speech lines from which Get picks the line matching an identity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class SpeechLines
{
	[SerializeField]
	private List<SpeechLine> m_Lines = new List<SpeechLine>();

	[HideInInspector]
	public string m_DisplayName = string.Empty;

	public SpeechLines(string a_DisplayName)
	{
		this.m_DisplayName = a_DisplayName;
	}

	public List<SpeechLine> Lines
	{
		get
		{
			return this.m_Lines;
		}
	}

	public SpeechLine Get(Identity a_Identity)
	{
		// Two or more matches log an error naming the first match's path and return null. No match
		// returns Helpers.First of an empty list, so each identity should match exactly one line.
		List<SpeechLine> matches = this.Lines.Where((SpeechLine l) => Helpers.Match(l.Identity, a_Identity)).ToList<SpeechLine>();
		if (matches.Count > 1)
		{
			Debug.LogError("Found " + matches.Count + " lines for identity " + a_Identity + " in " + Helpers.First<SpeechLine>(matches).PathId + ". Expected 1.");
			return null;
		}
		return Helpers.First<SpeechLine>(matches);
	}
}
