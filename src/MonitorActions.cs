/*
 * Mostly monitor components that watch some state and turn what they see into named events through
 * Events.Send, plus a menu initialization action. They watch activation, animation events, snap
 * attachment, collisions, counters, enabling, overlap, progress values, snap alignment, level
 * start and object activity. Most send to their own object by default, so actions there receive
 * the local copy. The ContinuousAction subclasses only implement TestState and leave change
 * detection and sending to the base class. The PhysicsMonitor family share OnTrigger for name
 * filtering, sending and optional deactivation of the other object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActiveTMonitor : MonoBehaviour
{
    public string m_ActivatedEvent = string.Empty;
    public string m_DeactivatedEvent = string.Empty;
    public GameObject m_ActivatedEventTarget = null;
    public GameObject m_DeactivatedEventTarget = null;

    private bool m_FireOnNextFrame = false;

    /// <summary>
    /// Activation is not announced here. It is flagged and sent from this component's next Update,
    /// while deactivation is announced immediately.
    /// </summary>
    public void BeforeSetActiveT(bool a_State)
    {
        if (a_State)
        {
            m_FireOnNextFrame = true;
        }
        else
        {
            Events.Send(gameObject, m_DeactivatedEvent, m_DeactivatedEventTarget ? m_DeactivatedEventTarget : gameObject);
        }
    }

    private void Update()
    {
        if (m_FireOnNextFrame)
        {
            Events.Send(gameObject, m_ActivatedEvent, m_ActivatedEventTarget ? m_ActivatedEventTarget : gameObject);
            m_FireOnNextFrame = false;
        }
    }
}

/// <summary>
/// Adds no behaviour to AnimatorAction; it relays proxy animation events from the animators it
/// finds.
/// </summary>
public class AnimationEventMonitor : AnimatorAction { }
public class AttachedMonitor : ContinuousAction
{
    public List<GameObject> m_Targets = new List<GameObject>();

    public bool m_TestAllConnected = true;

    /// <summary>
    /// A target counts as attached when any of its SnapPoint components is attached, and targets
    /// without SnapPoint are ignored. Target A with one of two snaps attached, and target B with no
    /// SnapPoint, give the list [true].
    /// </summary>
    protected override bool TestState()
    {
        bool isAttached = true;
        List<bool> targetsAttached = new List<bool>();

        foreach (GameObject o in m_Targets)
        {
            SnapPoint[] snaps = o.GetComponents<SnapPoint>();
            if (snaps.Length > 0)
            {
                targetsAttached.Add(snaps.Any(s => s.IsAttached));
            }
        }

        if (m_TestAllConnected)
        {
            // Only true when at least one such target exists and all of them are attached; with
            // m_TestAllConnected off this always returns false.
            return targetsAttached.Count > 0 && targetsAttached.All(b => b == isAttached);
        }

        return false;
    }
}

[RequireComponent(typeof(Collider2D))]
public class CollisionMonitor : PhysicsMonitor
{
    /// <summary>
    /// Limits stay handling to at most one send per contact, and each enter or exit re-arms it. A
    /// non-matching name leaves it armed, so stay keeps testing on every physics step.
    /// </summary>
    bool m_TestStay = true;

    /// <summary>
    /// Stay sends depend only on m_OnStay, not on m_SendOn.
    /// </summary>
    void OnCollisionStay2D(Collision2D collision)
    {
        if (m_OnStay && m_TestStay)
        {
            // collision.collider is the other object's collider, so m_Collider selects which
            // incoming collider counts; null accepts all of them.
            if (collision.collider == m_Collider || m_Collider == null)
            {
                if (OnTrigger(collision.collider.gameObject))
                {
                    m_TestStay = false;
                }
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        m_TestStay = true;

        if (collision.collider == m_Collider || m_Collider == null)
        {
            if (m_SendOn == EnterExit.Enter || m_SendOn == EnterExit.Both)
            {
                OnTrigger(collision.collider.gameObject);
            }
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        m_TestStay = true;

        if (collision.collider == m_Collider || m_Collider == null)
        {
            if (m_SendOn == EnterExit.Exit || m_SendOn == EnterExit.Both)
            {
                OnTrigger(collision.collider.gameObject);
            }
        }
    }
}

public class CounterMonitor : SingleAction
{
    public CounterAction m_CounterAction = null;

    public GameObject m_EventTarget = null;
    public string m_SendEvent = "Action";

    /// <summary>
    /// Sends every time it runs while the counter is at or past its target; for example, count 5
    /// with target 3 sends on each action.
    /// </summary>
    public override void OnAction()
    {
        if (m_CounterAction && m_CounterAction.m_Count >= m_CounterAction.m_Target)
        {
            Events.Send(gameObject, m_SendEvent, m_EventTarget ? m_EventTarget : gameObject);
        }
    }
}

public class EnabledMonitor : MonoBehaviour
{
    public string m_EnableEvent = string.Empty;
    public string m_DisableEvent = string.Empty;

    private bool m_SendEnable = false;

    void OnEnable()
    {
        m_SendEnable = true;
    }

    /// <summary>
    /// Sent with itself as target, so actions on this object get the local copy; the enable event
    /// waits for the next Update instead.
    /// </summary>
    void OnDisable()
    {
        Events.Send(this, m_DisableEvent, this);
    }

    void Update()
    {
        if (m_SendEnable)
        {
            m_SendEnable = false;
            Events.Send(this, m_EnableEvent, this);
        }
    }
}
public class InitalizeMenuAction : SingleAction
{
    [SerializeField]
    Menu m_Menu = null;
    public override void OnAction()
    {
        // Calls Initialize on the serialized Menu each time the action runs.
        m_Menu.Initialize();
    }
}

[RequireComponent(typeof(Collider2D))]
public class ParticleCollisionMonitor : PhysicsMonitor
{
    /// <summary>
    /// Unity passes the GameObject of the particle system whose particles hit. Only enter sending
    /// applies, since there is no matching exit message for particle collisions.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {
        ParticleSystem particleSystem = other.GetComponent<ParticleSystem>();
        if (particleSystem)
        {
            if (m_SendOn == EnterExit.Enter || m_SendOn == EnterExit.Both)
            {
                OnTrigger(other);
            }
        }
    }
}

[RequireComponent(typeof(Collider2D))]
public class PhysicsMonitor : MonoBehaviour
{
    /// <summary>
    /// None makes the enter and exit handlers send nothing; stay handling is controlled separately
    /// by m_OnStay.
    /// </summary>
    public enum EnterExit
    {
        Both,
        Enter,
        Exit,
        None,
    }

    [Tooltip("Test for this collider, if null then tests against all colliders.")]
    public Collider2D m_Collider = null;
    public GameObject m_EventTarget = null;
    [Tooltip("In addition to self.")]
    public bool m_SendEventToCollider = false;
    public bool m_Deactivate = false;
    public bool m_OnStay = false;

    public string m_SendEvent = "Action";
    public string m_NameContains = string.Empty;

    public EnterExit m_SendOn = EnterExit.Enter;

    /// <summary>
    /// Records the last object passed to OnTrigger, whether or not its name matched.
    /// </summary>
    [HideInInspector]
    public GameObject m_TriggeredOn;

    /// <summary>
    /// Returns true only when a_Other's name contains m_NameContains and the event was sent.
    /// CollisionMonitor uses this to stop repeated stay sends.
    /// </summary>
    protected bool OnTrigger(GameObject a_Other)
    {
        m_TriggeredOn = a_Other;

        if (a_Other.name.Contains(m_NameContains))
        {
            var target = gameObject;
            if (m_EventTarget)
            {
                target = m_EventTarget;
            }

            Events.Send(gameObject, m_SendEvent, target);

            // Gives the other object's own actions a local copy, in addition to the one sent to
            // the target.
            if (m_SendEventToCollider)
            {
                Events.Send(gameObject, m_SendEvent, a_Other);
            }

            if (m_Deactivate)
            {
                a_Other.SetActiveT(false);
            }

            return true;
        }

        return false;
    }
}

public class PlaytestMonitor : MonoBehaviour
{
    public string m_SendEvent = "Action";
    [Tooltip("If none uses self.")]
    public List<GameObject> m_Targets = new List<GameObject>();

    void Start()
    {
    }
}

public class PositionMonitor : ContinuousAction
{
    public Identity m_Character = Identity.None;
    public Transform m_Transform;
    public Collider2D m_Collider;

    private List<Character> m_Characters = new List<Character>();

    /// <summary>
    /// m_Transform takes priority over characters. The character list is fetched once and reused,
    /// and is fetched again only while it is empty. Without m_Collider the result is always false.
    /// </summary>
    protected override bool TestState()
    {
        if (m_Collider)
        {
            if (m_Transform)
            {
                return m_Collider.OverlapPoint(m_Transform.position);
            }
            else if (m_Character != Identity.None)
            {
                if (m_Characters.Count == 0)
                {
                    m_Characters = MonoSingleton<Level>.Instance.GetCharacters(m_Character);
                }

                foreach (Character c in m_Characters)
                {
                    if (m_Collider.OverlapPoint(c.transform.position))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}

public class ProgressMonitor : MonoBehaviour
{
    public float m_Value = 0f;
    public string m_SendEvent = string.Empty;
    public GameObject m_Target = null;

    public IProgressBar m_Progress = null;

    /// <summary>
    /// -1 marks that no sample has been taken yet, so the first Update only records a value.
    /// </summary>
    private float m_LastValue = -1f;

    private void Update()
    {
        if (m_Progress)
        {
            float testValue = m_Progress.GetValue(false);
            if (m_LastValue != -1f)
            {
                // Fires when the value crosses m_Value in either direction. With m_Value 0.5,
                // going from 0.4 to 0.6 fires. Going from 0.4 to 0.5 does not, but a following
                // step from 0.5 to 0.6 does.
                if (testValue < m_Value && m_LastValue >= m_Value || testValue > m_Value && m_LastValue <= m_Value)
                {
                    Events.Send(gameObject, m_SendEvent, m_Target ? m_Target : gameObject);
                }
            }

            m_LastValue = testValue;
        }
    }
}

public class SnapPointPositionMonitor : ContinuousAction
{
    [Tooltip("Tests for aligned snap point on welded object.")]
    public Transform m_Parent = null;

    /// <summary>
    /// Tolerances for the alignment test: position distance in world units, direction angle in
    /// degrees.
    /// </summary>
    private float m_DistanceEpsilon = 0.1f;
    private float m_AngleEpsilon = 2f;

    protected override bool TestState()
    {
        if (m_Parent)
        {
            SnapPoint[] snaps = m_Parent.GetComponentsInChildren<SnapPoint>();
            foreach (SnapPoint snap in snaps)
            {
                // A snap matches when it is attached, lies within 0.1 units of this transform, and
                // points within 2 degrees of this transform's right axis.
                if (snap.IsAttached &&
                    Vector2.Distance(snap.GetPosition(), transform.position) < m_DistanceEpsilon &&
                    Vector3.Angle(snap.GetDirection(), transform.right) < m_AngleEpsilon)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Draws this transform's right axis, which is the direction an aligned snap point must face.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(transform.position, transform.position + transform.right);
    }
}
public class StartMonitor : MonoBehaviour
{
    public string m_SendEvent = "Trigger";

    private void Start()
    {
        // Applies queued registrations first, so actions that registered earlier but have not yet
        // been added still receive this event.
        Events.Update();
        Events.Send(this, m_SendEvent, this);
    }
}

public class TestActiveMonitor : ObjectAction
{
    public Helpers.TrueCondition m_Condition;
    [Header("TestActiveSelf doesn't test parent state.")]
    public bool m_TestActiveSelf = false;
    public bool m_TestActiveSelfT = true;
    public bool m_TestContinuously = false;
    /// <summary>
    /// -1 disables the count condition.
    /// </summary>
    public int m_Count = -1;
    public Helpers.CompareCondition m_CountCondition = Helpers.CompareCondition.Equal;
    public string m_TrueEvent = "True";
    public string m_FalseEvent = "False";
    public GameObject m_TrueTarget = null;
    public GameObject m_FalseTarget = null;

    /// <summary>
    /// Remembers the last event chosen, so continuous tests send only on a change. An empty event
    /// name is still remembered even though nothing is sent.
    /// </summary>
    private string m_LastSent = string.Empty;

    protected override void OnObjectsAction()
    {
        // Action-driven tests always send, even when the result is unchanged.
        TestAndSend(true);
    }

    protected override void Update()
    {
        base.Update();

        if (m_TestContinuously)
        {
            TestAndSend(false);
        }
    }

    private void TestAndSend(bool a_AlwaysSend)
    {
        if (m_TestObjects.Count == 0)
        {
            return;
        }

        List<bool> result = new List<bool>();

        foreach (GameObject o in m_TestObjects)
        {
            if (o != null)
            {
                // activeSelf and activeSelfT each count when their flag is set, and
                // activeInHierarchy is used only when both flags are off. Null objects are left
                // out of both the list and the count.
                result.Add(m_TestActiveSelf && o.activeSelf || m_TestActiveSelfT && o.activeSelfT() || !m_TestActiveSelf && !m_TestActiveSelfT && o.activeInHierarchy);
            }
        }

        int count = result.Sum((b) => b ? 1 : 0);

        // Either condition is enough. With three objects, two of them active, m_Count 2 and Equal,
        // the count is 2 and the true branch runs whatever m_Condition gives.
        if (Helpers.ApplyConditionToBooleans(m_Condition, result) || m_Count > -1 && Helpers.ApplyConditionToInteger(m_CountCondition, count, m_Count))
        {
            if (m_TrueEvent != m_LastSent || a_AlwaysSend)
            {
                if (m_TrueEvent != string.Empty)
                {
                    Events.Send(gameObject, m_TrueEvent, m_TrueTarget != null ? m_TrueTarget : gameObject);
                }

                m_LastSent = m_TrueEvent;
            }
        }
        else if (m_FalseEvent != m_LastSent || a_AlwaysSend)
        {
            if (m_FalseEvent != string.Empty)
            {
                Events.Send(gameObject, m_FalseEvent, m_FalseTarget != null ? m_FalseTarget : gameObject);
            }

            m_LastSent = m_FalseEvent;
        }
    }
}
