/*
 * Asset wrapping one set of speech lines; it converts implicitly to them, with null giving null.
 */
using UnityEngine;

[CreateAssetMenu]
public class SpeechProperties : ScriptableObject
{
	public SpeechLines m_Lines = new SpeechLines("Lines");

	public static implicit operator SpeechLines(SpeechProperties a_SpeechProperties)
	{
		return (a_SpeechProperties != null) ? a_SpeechProperties.m_Lines : null;
	}
}
