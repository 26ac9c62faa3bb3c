/*
 * Takes the net held by the first character using this useable, deposits it into m_Region, counts
 * a captured specimen, and sends an event once the region is full.
 */
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Useable))]
public class DepositOctopusAction : SingleAction
{
    public Collider2D m_Region;

    public GameObject m_FullEventTarget;
    /// <summary>
    /// Compared with the number of direct children of m_Region's transform after the deposit; at or
    /// above it the full event is sent, and it is sent again on every later deposit.
    /// </summary>
    public int m_FullCount = 1;
    public string m_FullEvent = string.Empty;

    public override void OnAction()
    {
        // Must use net
        Character character = GetComponent<Useable>().Using.FirstOrDefault();
        // Each lookup ends the action with an error, so nothing is deposited or counted unless the
        // character, the resource behaviour and the net all exist.
        if (character == null)
        {
            Debug.LogError("DepositOctopusAction could not find character in useable.", gameObject);
            return;
        }

        ActionResourceBehaviour resource = character.GetComponent<ActionResourceBehaviour>();
        if (resource == null)
        {
            Debug.LogError("DepositOctopusAction could not find resource behaviour in character.", gameObject);
            return;
        }

        // The as cast gives null when the resource is another kind, and that is handled like a
        // missing resource.
        Net net = resource.ActionResource as Net;
        if (net == null)
        {
            Debug.LogError("DepositOctopusAction could not retrieve net from ActionResourceBehaviour.", gameObject);
            return;
        }

        // Drop it off
        net.Deposit(m_Region);

        // Achievements
        DeepSingleton<Achievements>.Instance.IncrementStatistic(StatisticEnum.STAT_SPECIMEN_CAPTURED);

        // If our region is full, fire off all our events
        if (m_Region.transform.childCount >= m_FullCount)
            Events.Send(gameObject, m_FullEvent, m_FullEventTarget ? m_FullEventTarget : gameObject);
    }
}
