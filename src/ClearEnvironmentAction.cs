/*
 * Clears environments of the listed types, either in every section of the level or only in the
 * section this object sits under.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class ClearEnvironmentAction : SingleAction
{
    public List<ShipEnvironment.Type> m_Types = new List<ShipEnvironment.Type>();
    public bool m_AllInShip;

    public override void OnAction()
    {
        List<Section> sections = new List<Section>();

        if (m_AllInShip)
        {
            sections = new List<Section>(MonoSingleton<Level>.Instance.GetComponentsInChildren<Section>());
        }
        else
        {
            sections.Add(GetComponentInParent<Section>());
        }

        foreach (var section in sections)
        {
            var environment = section.Environment;
            // A section with no environment, or with a type not in the list, is left alone; an
            // empty type list clears nothing.
            if (environment && m_Types.Contains(environment.m_Type))
                environment.Clear();
        }
    }
}
