/*
 * Makes every character matching m_Identity say the configured speech, passing m_SpeechStay
 * through to Say.
 */
using System.Collections.Generic;

public class SpeechAction : SingleAction
{
	public SpeechProperties m_SpeechProperties;

	public bool m_SpeechStay;

	public Identity m_Identity = Identity.All;

	public override void OnAction()
	{
		List<Character> characters = MonoSingleton<Level>.Instance.GetCharacters(m_Identity);
		characters.ForEach(delegate (Character c)
		{
			c.Say(m_SpeechProperties, m_SpeechStay);
		});
	}
}
