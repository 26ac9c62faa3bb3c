/*
 * A tank that captures octopuses. Each frame after the base update, any uncaptured octopus whose
 * position lies inside the box is marked captured and moved to a random point in it. It is then
 * recorded, and one Captured event is sent per octopus. OnAction releases every recorded octopus,
 * which starts it swimming again, and clears the list.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class SpecimenTank : SingleAction
{
    public string m_SendCapturedEvent = "Captured";

	protected override void Update()
	{
		base.Update();

        var octopuses = MonoSingleton<Level>.Instance.GetComponentsInChildren<Octopus>();
        var collider = GetComponent<BoxCollider2D>();
        foreach(var octopus in octopuses)
        {
            // The Captured check keeps an octopus already moved into the box from being counted
            // again.
            if(!octopus.Captured && collider.OverlapPoint(octopus.transform.position))
            {
                octopus.Captured = true;
                octopus.transform.position = Helpers.RandomPoint(collider);
                m_Captured.Add(octopus);
                Events.Send(this, m_SendCapturedEvent, this);
            }
        }
	}

    public override void OnAction()
    {
        foreach(var octopus in m_Captured)
        {
            octopus.Captured = false;
        }
        m_Captured.Clear();
    }

    List<Octopus> m_Captured = new List<Octopus>();
}
