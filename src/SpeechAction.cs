using System.Collections.Generic;

public class SpeechAction : SingleAction
{
	public SpeechProperties m_SpeechProperties;

	public bool m_SpeechStay;

	public Identity m_Identity = Identity.All;

	public override void OnAction()
	{
		List<Character> list = MonoSingleton<Level>.Instance.GetCharacters(m_Identity);
		// The same speech is given to every matching character, all speaking at once.
		list.ForEach(delegate (Character c)
		{
			c.Say(m_SpeechProperties, m_SpeechStay);
		});
	}
}
