/*
 * Asset holding two lists of tweens, one for activation and one for deactivation, which
 * CreateAssetMenu makes creatable in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class ScriptableTweenProperties : ScriptableObject
{
    public List<SelfTweenProperties> m_OnActivateTweens = new List<SelfTweenProperties>();
    public List<SelfTweenProperties> m_OnDeactivateTweens = new List<SelfTweenProperties>();
}
