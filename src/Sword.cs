/*
 * A sword whose Tip falls back to the sword's own position when m_Tip is unset. Throw sets the
 * tween's target transform and then starts the tween on this object with the given callback.
 */
using System;
using UnityEngine;

public class Sword : MonoBehaviour
{
    public Vector2 Tip
    {
        get { return m_Tip ? m_Tip.transform.position : transform.position; }
    }

    void Start()
    {
        if(m_Tip == null)
        {
            Debug.LogWarning("Sword has no tip.");
        }
    }

    public void Throw(Transform a_Target, Action a_Callback)
    {
        m_ThrowTween.m_TargetTransform = a_Target;
        m_ThrowTween.Tween(gameObject, a_Callback);
    }

    public GameObject m_Tip;
    public AutoTweenProperties m_ThrowTween = new AutoTweenProperties();
}
