/*
 * Cancels the timer action on the same object when fired.
 */
using UnityEngine;

[RequireComponent(typeof(TimerAction))]
public class CancelTimerAction : SingleAction
{
    public override void OnAction()
    {
        this.GetComponent<TimerAction>().Cancel();
    }
}
