/*
 * Drives the transition through an Animator bool parameter named m_BoolName. The animation must
 * raise a TransitionFinished event, which an AnimationEventProxy on the animator relays to
 * OnAnimationEvent to end the transition.
 */
using UnityEngine;
using System;

public class AnimatorActivateTransition : ActivateTransition {
    [Tooltip("Animations should have events TransitionFinished")]
    public Animator m_Animator;
    public string m_BoolName = string.Empty;

    protected override void Awake() {
        if (m_Animator) {
            if (m_PlayOnStart) {
                // With m_PlayOnStart the bool is set true during Awake, so the show animation
                // starts right away.
                m_Animator.SetBool(m_BoolName, true);
            }
            AnimationEventProxy animEvent = m_Animator.GetComponent<AnimationEventProxy>();
            if (animEvent) {
                animEvent.OnEvent += OnAnimationEvent;
            } else {
                // Without the proxy no TransitionFinished event arrives, so a deactivation would
                // never disable the object.
                Debug.LogWarning("AnimatorActivateTransition using animator without a proxy.",this);
            }
        }
        base.Awake();
    }

    public override void SetActiveT( bool a_Value, Action a_Callback = null) {
        if (a_Value == IsActiveSelfT()) {
            return;
        }

        // Without an animator, the callback is invoked directly here instead of through
        // OnTransitionFinished.
        if (m_Animator == null) {
            base.SetActiveT(a_Value, a_Callback);
            if (a_Callback != null) { a_Callback(); }
            return;
        }

        base.SetActiveT(a_Value, a_Callback);
        if (m_Animator) {
            m_Animator.SetBool(m_BoolName, a_Value);
        }
    }

    public void OnAnimationEvent(string a_Event) {
        // Other event names from the same proxy are ignored.
        if (a_Event == "TransitionFinished") {
            OnTransitionFinished();
        }
    }
}
