/*
 * Moves a kraken projectile toward its target's body each frame. Within m_HitDistance it spawns a
 * hit effect, then either reports a hit to its owning Kraken, when the target has a
 * KrakenFightBehaviour and is not defending, or plays the deflect sound; either way it destroys
 * itself.
 */
using UnityEngine;

public class Spit : MonoBehaviour {
    public float m_Speed;
    public GameObject m_HitEffectPrefab;
    public SoundProperties m_OnHitSound;
    public SoundProperties m_OnDeflectSound;
    float m_HitDistance = 0.1f;
    Character m_Target;
    Kraken m_Owner;

    /// <summary>
    /// Until this sets a target, Update does nothing.
    /// </summary>
    public void ShootAt(Character a_Target, Kraken a_Owner) {
        m_Target = a_Target;
        m_Owner = a_Owner;
    }

    void Update() {
        if (m_Target && enabled) {
            var target = m_Target.m_Body.transform.position;
            // MoveTowards never overshoots, so the distance check below is reached.
            transform.position = Vector3.MoveTowards(transform.position, target, m_Speed * GameTime.delta);
            if (Vector3.Distance(target, transform.position) < m_HitDistance) {
                var hit = Instantiate(m_HitEffectPrefab, m_Target.transform.position, Quaternion.identity);

                var fightBehaviour = m_Target.GetComponent<KrakenFightBehaviour>();
                // Targets without a KrakenFightBehaviour count as a deflection.
                if (fightBehaviour && !fightBehaviour.IsDefending) {
                    if (m_OnHitSound) {
                        m_OnHitSound.Play(transform.position, SoundOrigin.Level, 0f);
                    }
                    m_Owner.OnSpitHit();
                }
                else {
                    if (m_OnDeflectSound) {
                        m_OnDeflectSound.Play(transform.position, SoundOrigin.Level, 0f);
                    }
                }
                Destroy(gameObject);
            }
        }
    }
}
