/*
 * Speech asset adding separate failure and success line sets to the base lines.
 */
using UnityEngine;

[CreateAssetMenu]
public class UseableSpeechProperties : SpeechProperties
{
	public SpeechLines m_Failure = new SpeechLines("Failure");

	public SpeechLines m_Success = new SpeechLines("Success");
}
