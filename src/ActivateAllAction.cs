/*
 * On each firing, sets every listed object active or inactive, or in toggle mode flips each
 * object's own current state independently.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivateAllAction : SingleAction
{
    public bool m_SetActive;
    public bool m_Toggle;
    public List<GameObject> m_Targets = new List<GameObject>();

    public override void OnAction()
    {
        foreach (GameObject target in m_Targets)
        {
            // A null entry is logged and skipped, so the remaining entries are still processed.
            if (target == null)
            {
                Debug.LogError("ActivateAll has null target", this);
                continue;
            }

            if (m_Toggle) Helpers.SetActiveT(target, !Helpers.activeSelfT(target));
            else Helpers.SetActiveT(target, m_SetActive);
        }
    }
}
