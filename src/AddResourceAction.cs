/*
 * Gives a character a new resource of the configured type when the action fires. It goes either to
 * the first character holding nothing or to the character with the configured identity, replacing
 * what that character holds.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class AddResourceAction : SingleAction
{
    public Identity m_Identity;
    public bool m_GiveToFirstEmpty;
    public Resource.Type m_ResourceType = Resource.Type.None;

    public override void OnAction()
    {
        if (this.m_GiveToFirstEmpty)
        {
            // only give to empty slot
            List<Character> characters = MonoSingleton<Level>.Instance.GetCharacters(Identity.All);
            foreach (Character character in characters)
            {
                // Characters are checked in the order the level returns them, and only the first
                // one without a resource receives it. If every character holds one, nothing is
                // given.
                if (!character.HasResource(Resource.Type.Any, false))
                {
                    character.SetResource(DeepSingleton<Storyteller>.Instance.ResourceFromType(this.m_ResourceType));
                    return;
                }
            }
        }
        else
        {
            // override existing slot
            Character character = MonoSingleton<Level>.Instance.GetCharacter(this.m_Identity);
            // If no character has the identity, nothing happens.
            if (character)
            {
                character.SetResource(DeepSingleton<Storyteller>.Instance.ResourceFromType(this.m_ResourceType));
            }
        }
    }
}
