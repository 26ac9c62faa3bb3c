/*
 * Regenerates the layout of the first ShipLayout found in the scene, if there is one.
 */
using UnityEngine;

public class GenerateLayoutAction : SingleAction
{
    public override void OnAction()
    {
        base.OnAction();

        ShipLayout layout = Object.FindObjectOfType<ShipLayout>();
        if (layout)
        {
            layout.GenerateLayout();
        }
    }
}
