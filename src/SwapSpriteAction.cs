/*
 * Assigns random sprites from m_SelectFrom to a target renderer, and to named child renderers on
 * the characters matching m_Character.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwapSpriteAction : SingleAction
{
    public SpriteRenderer m_Target;
    public string m_SearchByName = string.Empty;
    public List<Sprite> m_SelectFrom = new List<Sprite>();
    public Identity m_Character;

    public override void OnAction()
    {
        if (m_Target)
        {
            // Each assignment picks independently, so the target and each character may get
            // different sprites.
            m_Target.sprite = m_SelectFrom.PickRandom();
        }

        // Characters are processed whether or not m_Target is set.
        var characters = MonoSingleton<Level>.Instance.GetCharacters(m_Character);

        foreach (Character c in characters)
        {
            Transform found = c.transform.FindContaining(m_SearchByName);
            if (found && found.GetComponentInChildren<SpriteRenderer>())
            {
                found.GetComponentInChildren<SpriteRenderer>().sprite = m_SelectFrom.PickRandom();
            }
        }
    }
}
