/*
 * Counts actions, can wrap the count, shows it in a text mesh, and sends an event when the count
 * equals m_Target.
 */
using UnityEngine;

public class CounterAction : SingleAction
{
    public int m_Count;
    public GameObject m_EventTarget;
    public TextMesh m_UpdateText;
    public bool m_RandomChar;
    public int m_Target = 1;
    public int m_Wrap = -1;

    public string m_SendEvent = "Event";
    public string m_TextFormat = "%s0";

    public override void OnAction()
    {
        ++m_Count;

        // A negative m_Wrap never wraps; with m_Wrap 3 the count runs 1, 2, then 3 becomes 0.
        if (m_Wrap >= 0 && m_Count >= m_Wrap)
            m_Count -= m_Wrap;

        UpdateDisplay();

        // The event needs an exact match, so with wrapping it fires once per cycle; with the
        // default m_Target of 1 it fires on the first action.
        if (m_Count == m_Target)
            Events.Send(gameObject, m_SendEvent, m_EventTarget ? m_EventTarget : gameObject);
    }

    public void UpdateDisplay()
    {
        if (m_UpdateText)
        {
            // %0 display the current total
            string countText = string.Empty;
            // In random-char mode Helpers.GetCharFromInt turns the count into a letter instead of
            // showing the number.
            if (m_RandomChar)
                countText = Helpers.GetCharFromInt(Helpers.RandomCharType.LIMITED_LETTER, m_Count);
            else
            {
                countText = m_Count.ToString();
            }

            m_UpdateText.text = Helpers.Replace(m_TextFormat, countText);
        }
    }
}
