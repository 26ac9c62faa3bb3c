/*
 * When fired, marks every active octopus under the level as captured.
 */
using System.Linq;

public class CaptureAllOctopusAction : SingleAction
{
    public override void OnAction()
    {
        MonoSingleton<Level>.Instance.GetComponentsInChildren<Octopus>().ToList().ForEach(o => o.Captured = true);
    }
}
