/*
 * Supplies tween lists edited directly on the component. Each access copies m_OnActivateTweens or
 * m_OnDeactivateTweens into a new list of the base type, so callers never change the serialized
 * lists themselves.
 */
using UnityEngine;
using System.Collections.Generic;

public class UniqueActivateTransition : ActivateTweenTransition {
    public List<AutoTweenProperties> m_OnActivateTweens = new List<AutoTweenProperties>();
    public List<AutoTweenProperties> m_OnDeactivateTweens = new List<AutoTweenProperties>();

    protected override List<TargetedTweenProperties> ActivateTweens {
        get {
            return new List<TargetedTweenProperties>(m_OnActivateTweens.ToArray());
        }
    }

    protected override List<TargetedTweenProperties> DeactivateTweens {
        get {
            return new List<TargetedTweenProperties>(m_OnDeactivateTweens.ToArray());
        }
    }
}
