/*
 * When fired, sets the item animation blend weight to the configured value on every character
 * matching the identity.
 */
using System.Collections.Generic;

using UnityEngine;

public class AnimItemBlendWeightAction : SingleAction
{
    public Identity m_Identity;
    public float m_Weight;

    public override void OnAction()
    {
        List<Character> characters = MonoSingleton<Level>.Instance.GetCharacters(m_Identity);
        characters.ForEach(c =>
        {
            c.AnimItemBlendWeight = m_Weight;
        });
    }
}
