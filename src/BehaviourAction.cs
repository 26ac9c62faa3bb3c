/*
 * When fired, adds or removes a behaviour, named by its type string, on every character matching
 * an identity. It can first disable each character's existing behaviours.
 */
using System.Collections.Generic;

using UnityEngine;

public class BehaviourAction : SingleAction
{
    public string m_BehaviourType = typeof(CharacterBehaviour).ToString();
    public Identity m_Identity = Identity.All;
    public bool m_DisableAllBehaviours;
    public bool m_RemoveBehaviour;
    public GameObject m_AssignObject;

    public override void OnAction()
    {
        List<Character> characters = MonoSingleton<Level>.Instance.GetCharacters(m_Identity);
        // Disabling runs before the add or remove, so a behaviour added in the same firing is not
        // disabled by this step.
        if (m_DisableAllBehaviours)
        {
            characters.ForEach(c =>
            {
                c.DisableAllBehaviours((CharacterBehaviour)null);
            });
        }

        if (m_RemoveBehaviour)
        {
            characters.ForEach(c =>
            {
                c.RemoveBehaviour(m_BehaviourType);
            });
        }
        else
        {
            characters.ForEach(c =>
            {
                // Every matched character receives the same assign object for its new behaviour.
                c.AddBehaviour(m_BehaviourType, m_AssignObject, null);
            });
        }
    }
}
