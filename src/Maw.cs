/*
 * A maw of the kraken with hitpoints. Kraken lowers m_Hitpoints and sets IsDestroyed, which runs
 * Destroy once; Destroy hides the listed objects, stops following its copied transform and turns a
 * body dynamic and very light. Update then shrinks the rope to zero over m_DestroyTime and
 * destroys the object. UpdateHitState blackens one gradient key per remaining hitpoint level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Maw : MonoBehaviour {
    public int m_Hitpoints = 1;
    [SerializeField]
    List<GameObject> m_DisableOnDestroy;
    [SerializeField]
    float m_DestroyTime = 1f;
    [SerializeField]
    PhysicsRope m_Rope;
    [SerializeField]
    CopyTransform m_CopyTransform;
    [SerializeField]
    Rigidbody2D m_SetToDynamic;
    [SerializeField]
    GameObject m_AttackHint;

    float m_StartLength;
    float m_Time;
    bool m_IsDestroyed;

    public bool IsDestroyed {
        get {
            return m_IsDestroyed;
        }
        set {
            // Acts only on the false-to-true change; assigning false does nothing.
            if (!m_IsDestroyed && value) {
                Destroy();
            }
        }
    }

    public void Destroy() {
        // The starting length that Update lerps down from.
        m_StartLength = m_Rope.Length;
        m_DisableOnDestroy.ForEach(d => d.SetActiveT(false));
        m_Time = 0f;
        m_IsDestroyed = true;
        m_CopyTransform.enabled = false;
        m_SetToDynamic.bodyType = RigidbodyType2D.Dynamic;
        m_SetToDynamic.mass = 0.001f;
    }  

    void Update() {
        if (m_IsDestroyed) {
            m_Time += GameTime.delta;
            if (m_Time > m_DestroyTime) {
                Destroy(gameObject);
            } else {
                // Example: with m_DestroyTime 1, at 0.25 s the rope is three quarters of its start
                // length.
                var ratio = m_Time / m_DestroyTime;
                var length = Mathf.Lerp(m_StartLength, 0, ratio);
                m_Rope.Length = length;
            }
        }
    }

    public void UpdateHitState() {
        var line = GetComponent<LineRenderer>();
        var gradient = line.colorGradient;
        // Hitpoints plus one picks a key, clamped to the key range; 1 hitpoint left blackens key
        // 2, 0 left key 1.
        var i = m_Hitpoints + 1;
        i = Mathf.Clamp(i, 0, gradient.colorKeys.Length - 1);
        // Sorted by time so the index counts along the line rather than in stored order.
        var colorKeys = gradient.colorKeys.OrderBy(k => k.time).ToArray();
        colorKeys[i].color = Color.black;
        gradient.SetKeys(colorKeys, gradient.alphaKeys);
        line.colorGradient = gradient;
        m_AttackHint.SetActiveT(false);
    }

    public void ShowAttackHint() {
        m_AttackHint.SetActiveT(true);
        DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.HINT, HintCategory.SHOW, HintShowCategory.MAW), string.Empty);
    }

    public void HideAttackHint() {
        m_AttackHint.SetActiveT(false);
        DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.HINT, HintCategory.HIDE, HintShowCategory.MAW), string.Empty);
    }
}
