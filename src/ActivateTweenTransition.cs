/*
 * Plays tween lists when the object is activated or deactivated; subclasses supply the lists by
 * overriding ActivateTweens and DeactivateTweens. SetActiveT cancels the opposite list and starts
 * the requested one. It attaches OnTransitionFinished to the tween that ends last, so a
 * deactivation disables the object only after that tween completes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ActivateTweenTransition : ActivateTransition {
    protected virtual List<TargetedTweenProperties> ActivateTweens{
        get {
            return null;
        }
    }

    protected virtual List<TargetedTweenProperties> DeactivateTweens {
        get {
            return null;
        }
    }
    
    protected override void Awake() {
        if (m_PlayOnStart) {
            ActivateTweens.ForEach(a => a.Tween(gameObject));
        }

        base.Awake();
    }

    public override void SetActiveT(bool a_Value, Action a_Callback = null) {
        if (a_Value == IsActiveSelfT()) {
            return;
        }

        List<TargetedTweenProperties> activate = (a_Value)? ActivateTweens : DeactivateTweens;
        List<TargetedTweenProperties> deactivate = (a_Value)? DeactivateTweens : ActivateTweens;

        // Cancelling the opposite list first stops an interrupted transition from finishing later
        // and hiding or showing the object against the new state.
        deactivate.ForEach(t => t.Cancel());

        // With nothing to play, the state is applied and the transition finishes immediately, so a
        // deactivation disables the object and the callback runs before this returns.
        if (activate.Count == 0) {
            base.SetActiveT(a_Value, a_Callback);
            OnTransitionFinished();
            return;
        }
        
        // The tween with the largest delay plus time ends last. For example, delays 0 and 0.5 with
        // times 1 and 0.2 give 1 and 0.7, so the first tween receives the finish callback.
        TargetedTweenProperties max = activate.WhereMax(t => t.m_Delay + t.m_Time);
        foreach (TargetedTweenProperties t in activate) {
            Action callback = (t == max) ? OnTransitionFinished : null as Action;
            t.Tween(gameObject, callback);
        }

        // The base call records the new state and callback and, when activating, enables the
        // object.
        base.SetActiveT(a_Value, a_Callback);
    }

    private void OnDrawGizmosSelected() {
        ActivateTweens.ForEach(t => t.OnDrawGizmos(gameObject));
        DeactivateTweens.ForEach(t => t.OnDrawGizmos(gameObject));
    }


}
