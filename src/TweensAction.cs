/*
 * Runs each configured AutoTweenProperties on this object, in list order, whenever the action
 * fires.
 */
using System.Collections.Generic;
using UnityEngine;

public class TweensAction : SingleAction
{
    [Tooltip("If null uses self.")]
    public List<AutoTweenProperties> m_TweenProperties = new List<AutoTweenProperties>();

    public override void OnAction()
    {
        foreach (AutoTweenProperties prop in m_TweenProperties)
        {
            prop.Tween(gameObject);
        }
    }
}
