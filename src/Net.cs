/*
 * A net tool. The first action swings it with the net collider enabled until the action ends.
 * Capture holds one octopus at m_CapturedTransform and marks the character's resource as a full
 * net. Deposit drops it at a random point in a region and marks the net empty again. Objects in
 * m_ParentToLevel are moved under the level at start and destroyed with the net.
 */
using System.Collections.Generic;
using UnityEngine;

public class Net : ActionResource
{
    public Collider2D m_NetCollider;
    public Transform m_CapturedTransform;
    public SpeechProperties m_FirstCapture;
    public SoundProperties m_SwingSound;
    public SoundProperties m_CatchSound;

    public List<GameObject> m_ParentToLevel = new List<GameObject>();

    void Start()
    {
        m_CaptureCount = 0;
        m_ParentToLevel.ForEach(parent =>
        {
            parent.transform.SetParent(MonoSingleton<Level>.Instance.transform);
        });
    }

    public override void ActionStart(bool a_IsHold)
    {
        // While holding an octopus, an action makes the character speak instead of swinging. It
        // only speaks until three octopuses have been deposited.
        if (m_Captured != null)
        {
            if (m_CaptureCount < 3)
            {
                Character.Say(m_FirstCapture);
            }
            return;
        }
        Character.m_Animator.SetTrigger("TriggerNetSwipe");
        m_NetCollider.gameObject.SetActiveT(true);
        m_SwingSound.Play(transform.position, SoundOrigin.Level);
    }

    public override void ActionEnd(bool a_IsHold)
    {
        m_NetCollider.gameObject.SetActiveT(false);
    }

    void OnDestroy()
    {
        m_ParentToLevel.ForEach(parent =>
        {
            Destroy(parent);
        });
    }

    /// <summary>
    /// This is ignored while an octopus is already held, so the net holds at most one.
    /// </summary>
    public void Capture(Octopus a_Octopus)
    {
        if (m_Captured == null)
        {
            m_Captured = a_Octopus;
            a_Octopus.Captured = true;
            a_Octopus.transform.SetParent(m_CapturedTransform);
            a_Octopus.transform.localPosition = Vector3.zero;
            Character.GetResource().m_Type = Resource.Type.FullNet;
            m_CatchSound.Play(transform.position, SoundOrigin.Level);
        }
    }

    public void Deposit(Collider2D a_Region)
    {
        if (m_Captured != null)
        {
            // m_CaptureCount counts deposits, not captures; ActionStart reads it to limit the
            // speech.
            m_CaptureCount++;
            m_Captured.transform.SetParent(a_Region.transform);
            m_Captured.transform.position = Helpers.RandomPoint(a_Region);
            m_Captured = null;
            Character.GetResource().m_Type = Resource.Type.EmptyNet;
        }
    }

    int m_CaptureCount;
    Octopus m_Captured;
}
