/*
 * Drives a boss made of maws. A state machine alternates rest, where tentacle targets move to
 * random points in rest areas, and menace, where they move onto m_Target; leaving menace spits a
 * projectile at the last attacker. Hits on child hitboxes cost maw hitpoints; rest time lengthens
 * or shortens with the share of maws destroyed, and when none remain the kraken is killed, spit is
 * cleared and pulling characters retract. Each spit hit reported by Spit advances an encroach
 * index, and reaching the last value means the kraken wins. Both endings set m_IsFinished, so only
 * the first one acts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Kraken : MonoBehaviour {
    public List<BoxCollider2D> m_RestTargets = new List<BoxCollider2D>();
    [Header("Events: ShowDefendHint, HideDefendHint, KrakenKilled")]
    public Transform m_Target;
    public Spit m_SpitPrefab;
    /// <summary>
    /// x is the rest time with no maws destroyed, y the rest time with all destroyed.
    /// </summary>
    public Vector2 m_RestTime = Vector2.zero;
    public float m_AttackTime = 1f;

    /// <summary>
    /// Index 0 is the starting value; each spit hit moves one index on.
    /// </summary>
    public List<float> m_EncroachValues = new List<float>();
    public GameObject m_AttackedPrefab;
    public float m_WinEncroachMax = 0.2f;

    public SoundProperties m_OnAttackSound;
    public SoundProperties m_OnDeathSound;
    public SoundProperties m_OnWinSound;

    public KrakenInterface m_KrakenInterface;

    int m_CurrentEncroach;

    public SoundProperties m_OnHitThud;
    public SoundProperties m_OnHitMoan;
    public float m_OnHitMoanChance = 0.5f;

    List<Tentacle> m_Tentacles = new List<Tentacle>();
    Fsm m_Fsm;
    float m_Timer;
    Character m_Attacker;
    float m_CurrentRestTime;
    int m_TotalMaws;
    bool m_IsFinished;

    void Awake() {
        m_Fsm = new Fsm();
    }

    void Start() {
        var found = FindObjectOfType<KrakenInterface>();
        // Reuses an interface already in the scene, otherwise instantiates the assigned one and
        // replaces the field with the instance.
        m_KrakenInterface = found ? found : Instantiate(m_KrakenInterface);

        m_Tentacles.AddRange(GetComponentsInChildren<Tentacle>());

        m_Fsm.Start(StateRest);
        m_Tentacles.ForEach(t => t.ForceUpdate());

        // Counted once here and used as the denominator of percentDead.
        m_TotalMaws = GetComponentsInChildren<Maw>().Length;

        var hitboxes = new List<Hitbox>(GetComponentsInChildren<Hitbox>());
        hitboxes.ForEach(h => h.OnHit += OnAttacked);
    }

    void Update() {
        m_Fsm.Update();
        // Each state's ENTER step resets this, so it measures time spent in the current state.
        m_Timer += GameTime.delta;
    }

    public void OnAttacked(Hitbox a_Hitbox, GameObject a_Attacker) {
        var maw = a_Hitbox.GetComponentInParent<Maw>();
        if (maw) {
            // Hits on hitboxes with no parent Maw skip this block but still retarget and recount.
            maw.m_Hitpoints--;
            if (maw.m_Hitpoints <= 0) {
                maw.IsDestroyed = true;
                if (m_OnHitMoan && Dice.Value() < m_OnHitMoanChance) {
                    m_OnHitMoan.Play(transform.position, SoundOrigin.Level, 0f);
                }
            }
            maw.UpdateHitState();
            var hit = Instantiate(m_AttackedPrefab, a_Hitbox.transform.position, Quaternion.identity);
            hit.transform.parent = MonoSingleton<Level>.Instance.transform;
            if (m_OnHitThud) {
                m_OnHitThud.Play(transform.position, SoundOrigin.Level, 0f);
            }

            var hints = FindObjectOfType<KrakenHints>();
            if (hints) {
                hints.StartDefendHint();
            }
        }

        // The latest attacker becomes both the tentacle target and the spit target.
        if (a_Attacker) {
            m_Attacker = a_Attacker.GetComponent<Character>();
            m_Target = m_Attacker.m_Body.transform;
        }

        // Counted after this hit has been applied.
        var aliveMaws = GetComponentsInChildren<Maw>().Count(m => !m.IsDestroyed);
        if (aliveMaws == 0 && !m_IsFinished){
			Events.Send(this, "KrakenKilled", this);
            m_IsFinished = true;
            m_Fsm.RequestState(StateDead);
            if (m_OnDeathSound) {
                m_OnDeathSound.Play(transform.position, SoundOrigin.Level, 0f);
            }

            var spit = FindObjectsOfType<Spit>();
            spit.ToList().ForEach(s => {
                s.enabled = false;
                Destroy(s.gameObject);
            });

            MonoSingleton<Level>.Instance.GetCharacters(Identity.All).FindAll(c => c.GetComponent<KrakenPullBehaviour>() != null)
                .ForEach(c => c.GetComponent<KrakenPullBehaviour>().IsRetract = true);

            // Caps encroachment on a kill; for example 0.6 drops to 0.2, while 0.1 stays 0.1.
            m_KrakenInterface.m_Encroach.SetValue(Mathf.Min(m_KrakenInterface.m_Encroach.GetValue(false), m_WinEncroachMax), false);
            DeepSingleton<GameState>.Instance.Pigment = m_KrakenInterface.m_Encroach.GetValue(false);
        }

        // Example: 4 maws with 1 alive gives 0.75, so rest time is three quarters of the way from
        // x to y.
        var percentDead = 1f - (float)aliveMaws / m_TotalMaws;
        m_CurrentRestTime = Mathf.Lerp(m_RestTime.x, m_RestTime.y, percentDead);
    }

    Fsm.StateDelegate StateRest(Fsm.Step a_Step) {
        if (a_Step == Fsm.Step.ENTER) {
            m_Timer = 0f;
            SetTentaclesRest();
        }
        else if (a_Step == Fsm.Step.UPDATE) {
            if (m_Timer > m_CurrentRestTime) {
                return StateMenace;
            }
        }
        return null;
    }

    Fsm.StateDelegate StateMenace(Fsm.Step a_Step) {
        if (a_Step == Fsm.Step.ENTER) {
            m_Timer = 0f;
            SetTentaclesMenace();
        }
        else if (a_Step == Fsm.Step.UPDATE) {
            // Leaving menace after m_AttackTime triggers Spit in the EXIT step.
            if (m_Timer > m_AttackTime) {
                return StateRest;
            }
        }
        else if (a_Step == Fsm.Step.EXIT) {
            Spit();
        }
        return null;
    }

    /// <summary>
    /// The end states return null, so no transition follows them.
    /// </summary>
    Fsm.StateDelegate StateDead(Fsm.Step a_Step) {
        return null;
    }

    Fsm.StateDelegate StateWon(Fsm.Step a_Step) {
        return null;
    }

    void SetTentaclesMenace() {
        m_Tentacles.ForEach(t => t.m_Target.transform.position = m_Target.transform.position);
    }

    void SetTentaclesRest() {
        // Each tentacle gets its own random rest collider and its own random point in it.
        m_Tentacles.ForEach(t => t.m_Target.transform.position = Helpers.RandomPoint(Helpers.PickRandom(m_RestTargets, false)));
    }

    void Spit() {
        // No spit is fired until a Character has attacked.
        if (m_Attacker) {
            var go = Instantiate(m_SpitPrefab.gameObject, transform.position, Quaternion.identity);
            go.transform.parent = transform.parent;
            var spit = go.GetComponent<Spit>();
            spit.ShootAt(m_Attacker, this);
            if (m_OnAttackSound) {
                m_OnAttackSound.Play(transform.position, SoundOrigin.Level, 0f);
            }
        }
    }

    public void OnSpitHit() {
        if (m_IsFinished) { return; }
    
        // Example with four values: hits 1 and 2 apply values 1 and 2; hit 3 applies value 3 and,
        // since 3 >= 3, also ends the fight as a win.
        m_CurrentEncroach++;
        if (m_CurrentEncroach < m_EncroachValues.Count) {
            m_KrakenInterface.m_Encroach.SetValue(m_EncroachValues[m_CurrentEncroach], false);
            Events.Send(this, "CameraShake", this);
        }

        if (m_CurrentEncroach >= m_EncroachValues.Count - 1) {
            Events.Send(this, "KrakenWins", this);
            m_IsFinished = true;
            m_Fsm.RequestState(StateWon);
            if (m_OnWinSound) {
                m_OnWinSound.Play(transform.position, SoundOrigin.Level, 0f);
            }
            DeepSingleton<GameState>.Instance.Pigment = m_KrakenInterface.m_Encroach.GetValue(false);
        }
    }
}
