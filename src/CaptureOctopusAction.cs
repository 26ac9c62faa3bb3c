/*
 * When fired, captures the octopus whose object last set off this object's trigger monitor into
 * the assigned net. It logs an error and stops if there is no object or the object has no octopus.
 */
using UnityEngine;

[RequireComponent(typeof(TriggerMonitor))]
public class CaptureOctopusAction : SingleAction
{
    public Net m_Net;

    public override void OnAction()
    {
        var octopus_go = GetComponent<TriggerMonitor>().m_TriggeredOn;
        if (octopus_go == null)
        {
            Debug.LogError("CaptureOctopusAction had no trigger object.", this.gameObject);
            return;
        }

        var octopus = octopus_go.GetComponent<Octopus>();
        if (octopus == null)
        {
            Debug.LogError("CaptureOctopusAction had no octopus.", this.gameObject);
            return;
        }

        m_Net.Capture(octopus);
    }
}
