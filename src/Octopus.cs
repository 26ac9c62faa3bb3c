/*
 * An octopus driven by an Fsm. It waits in Idle for a random time, swims to a random point in a
 * random level Section, then idles again. When an idle period ends it may leave an ink splat. The
 * Captured property moves it into an inert captured state or back to swimming. At start it aims
 * one LookAt2D at a random character's head and, in singleplayer, raises the sorting order of all
 * its child sprites.
 */
using System;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Octopus : MonoBehaviour
{
    public float m_CrawlSpeed = 0.5f;
    public Vector2 m_WaitTime = new Vector2(2.0f, 5.0f);
    public GameObject m_InkSplat;
    public LookAt2D m_LookAtCharacter;
    public LookAt2D m_LookAtTarget;
    public int m_AddSortingForSingleplayer = 40;
    public bool m_DoesInkSquirt = false;
    public SoundProperties m_SplatSound;
    public float m_MinSpawnInkRadius = 1.0f;

    void Start()
    {
        m_Animator = GetComponent<Animator>();
        m_Fsm.Start(StateIdle);
        if (m_LookAtCharacter)
        {
            m_LookAtCharacter.m_Transform = MonoSingleton<Level>.Instance.GetCharacters(Identity.All).PickRandom().m_Head.transform;
        }
        if (DeepSingleton<GameState>.Instance.CoopType == CoopType.Singleplayer)
        {
            GetComponentsInChildren<SpriteRenderer>().ToList().ForEach(r => r.sortingOrder += m_AddSortingForSingleplayer);
        }
    }

    void Update()
    {
        m_Fsm.Update();
    }

    public bool Captured
    {
        // Setting false does not return to Idle: it starts Swimming, which picks a fresh target.
        get { return m_Fsm.IsInState(StateCaptured); }
        set
        {
            if (value) m_Fsm.RequestState(StateCaptured);
            else m_Fsm.RequestState(StateSwimming);
        }
    }

    Fsm.StateDelegate StateIdle(Fsm.Step a_Step)
    {
        if (a_Step == Fsm.Step.START)
        {
            // The idle duration comes from Dice.Random over m_WaitTime.
            m_Time = Dice.Random(m_WaitTime);
            m_LookAtTarget.m_Direction = Vector2.down;
        }
        if (a_Step == Fsm.Step.UPDATE)
        {
            m_Time -= GameTime.delta;
            if (m_Time <= 0.0f)
            {
                // m_Target is the point just reached. On the first idle, m_TargetSection is still
                // null, so no splat is made.
                InkSplat(m_Target);
                return StateSwimming;
            }
        }
        return null;
    }

    Fsm.StateDelegate StateSwimming(Fsm.Step a_Step)
    {
        if (a_Step == Fsm.Step.START)
        {
            m_Animator.SetBool("IsSwimming", true);
            PickTarget();
        }
        if (a_Step == Fsm.Step.UPDATE)
        {
            transform.position = Vector2.MoveTowards(transform.position, m_Target, m_CrawlSpeed * GameTime.delta);
            // A distance under 0.1 units counts as arrival; MoveTowards never overshoots, so the
            // octopus does reach it.
            if (Vector2.Distance(transform.position, m_Target) < 0.1f)
            {
                return StateIdle;
            }
        }
        if (a_Step == Fsm.Step.EXIT)
        {
            // This also runs when capture interrupts a swim, so the swimming animation stops.
            m_Animator.SetBool("IsSwimming", false);
        }
        return null;
    }

    Fsm.StateDelegate StateCaptured(Fsm.Step a_Step)
    {
        return null;
    }

    void PickTarget()
    {
        var sections = MonoSingleton<Level>.Instance.GetComponentsInChildren<Section>();
        // With no sections, m_Target keeps its previous value and the octopus swims back to it, or
        // to the origin at first.
        if (sections.Length > 0)
        {
            m_TargetSection = sections.PickRandom();
            m_Target = Helpers.RandomPoint(m_TargetSection.GetComponent<Collider2D>());
            // The look direction is the vector from the target to the octopus.
            m_LookAtTarget.m_Direction = (Vector2)transform.position - m_Target;
        }
    }

    void InkSplat(Vector2 a_Position)
    {
        if (m_InkSplat && m_TargetSection && m_DoesInkSquirt)
        {
            var splats = MonoSingleton<Level>.Instance.GetComponentsInChildren<InkSplat>();
            foreach (var splat in splats)
            {
                // A splat within m_MinSpawnInkRadius of the octopus itself (default 1 unit)
                // suppresses the new one entirely.
                if (Vector2.Distance(splat.transform.position, transform.position) < m_MinSpawnInkRadius)
                {
                    return;
                }
            }
            // The splat is placed at m_Target and parented to that section.
            var go = Instantiate(m_InkSplat, m_Target, Quaternion.identity);
            go.transform.parent = m_TargetSection.transform;
            if (m_SplatSound)
            {
                m_SplatSound.Play(transform.position, SoundOrigin.Level);
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawLine(transform.position, m_Target);
    }

    float m_Time;
    Vector2 m_Target = Vector2.zero;
    Fsm m_Fsm = new Fsm();
    Section m_TargetSection;
    Animator m_Animator;
}
