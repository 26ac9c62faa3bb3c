/*
 * Keeps its own active flag apart from the GameObject's real state. Activating turns the object on
 * at once. Deactivating only records the new value until a subclass calls OnTransitionFinished,
 * which then disables the object and runs the stored callback.
 */
using UnityEngine;
using System;

public class ActivateTransition : MonoBehaviour {
    public bool m_PlayOnStart = false;

    protected Action m_FinishedCallback;

    private bool m_CurrentValue = false;

    public bool IsActiveSelfT() {
        return m_CurrentValue;
    }

    protected virtual void Awake() {
        m_CurrentValue = gameObject.activeSelf;
    }

    public virtual void SetActiveT( bool a_Value, Action a_Callback = null) {
        // A request that matches the recorded state returns here, so its callback is neither
        // stored nor invoked.
        if (a_Value == IsActiveSelfT()) {
            return;
        }

        m_CurrentValue = a_Value;
        m_FinishedCallback = a_Callback;
        
        if (a_Value) {
            gameObject.SetActive(a_Value);
        }
    }

    protected virtual void OnTransitionFinished() {
        if (!m_CurrentValue) {
            gameObject.SetActive(m_CurrentValue);
        }

        if (m_FinishedCallback != null) {
            m_FinishedCallback();
        }
    }
}
