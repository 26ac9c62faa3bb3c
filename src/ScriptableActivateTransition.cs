/*
 * Takes its tween lists from a ScriptableTweenProperties asset, cloning the asset once per
 * component so that tweens run on this component's own copy. Each list access returns a new list
 * holding the clone's entries. With no asset the lists are empty, which makes SetActiveT finish at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScriptableActivateTransition : ActivateTweenTransition {
    
    public ScriptableTweenProperties m_ScriptableTweenProperties;

    private ScriptableTweenProperties m_ClonedTween;

    /// <summary>
    /// The clone is made before base.Awake, which reads ActivateTweens when m_PlayOnStart is set.
    /// </summary>
    protected override void Awake() {
        if (m_ScriptableTweenProperties) {
            AttemptClone();
        }
        else {
            Debug.LogWarning("Activate Transition has no tween properties (" + name + ")");
        }
        base.Awake();
    }

    private void AttemptClone() {
        // Clones only once; later calls reuse the same copy, so cancelling a tween reaches the
        // instance that was started.
        if (m_ClonedTween == null && m_ScriptableTweenProperties != null) {
            m_ClonedTween = Instantiate<ScriptableTweenProperties>(m_ScriptableTweenProperties);
        }
    }

    protected override List<TargetedTweenProperties> ActivateTweens {
        get {
            AttemptClone();
            return ((m_ClonedTween) ? new List<TargetedTweenProperties>(m_ClonedTween.m_OnActivateTweens.ToArray()) : new List<TargetedTweenProperties>());
        }
    }

    protected override List<TargetedTweenProperties> DeactivateTweens {
        get {
            AttemptClone();
            return ((m_ClonedTween) ? new List<TargetedTweenProperties>(m_ClonedTween.m_OnDeactivateTweens.ToArray()) : new List<TargetedTweenProperties>());
        }
    }
}
