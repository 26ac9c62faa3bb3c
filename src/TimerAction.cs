/*
 * Counts down a possibly randomized delay after OnAction and sends m_SendEvent when it expires. It
 * can repeat a set number of times or without limit.
 */
using UnityEngine;

public class TimerAction : SingleAction
{
    private bool m_Timing = false;
    private float m_Time = 0f;

    public float m_Delay = 1f;
    public float m_Randomize = 0f;
    public string m_SendEvent = "Event";
    public GameObject m_Target;

    public bool m_Repeat = false;
    public int m_RepeatCount = -1;
    public bool m_ResetOnStart = true;

    private int m_RepeatsRemaining = -1;

    protected override void Start()
    {
        base.Start();
        ResetTime(true);
    }

    public override void OnAction()
    {
        // Without m_ResetOnStart, a restarted timer resumes with whatever time and repeat count
        // remain.
        m_Timing = true;

        if (m_ResetOnStart)
        {
            ResetTime(true);
        }
    }

    protected override void Update()
    {
        base.Update();

        if (m_Timing)
        {
            m_Time -= GameTime.delta;

            if (m_Time <= 0)
            {
                // The event is still sent on the firing that stops the timer. With m_RepeatCount 3
                // it fires at remaining 3, 2 and 1, then stops.
                if (!m_Repeat || m_Repeat && m_RepeatsRemaining == 1)
                {
                    m_Timing = false;
                }

                // The remaining repeats go down by one per firing.
                ResetTime(false);

                // Timing and reset are settled before sending, so a receiver that calls OnAction
                // or Cancel in response is not overwritten afterwards.
                Events.Send(gameObject, m_SendEvent, m_Target ? m_Target : gameObject);
            }
        }
    }

    public void Cancel()
    {
        m_Timing = false;

        if (m_ResetOnStart)
        {
            ResetTime(true);
        }
    }
    private void ResetTime(bool a_ResetRepeats)
    {
        // For example, m_Delay 1 with m_Randomize 0.25 gives a delay between 0.75 and 1.25.
        m_Time = m_Delay + Dice.Range(-m_Randomize, m_Randomize);
        // A repeat count below 1, such as the default -1, never reaches 1 when decremented, so a
        // repeating timer then runs until Cancel.
        m_RepeatsRemaining = a_ResetRepeats ? m_RepeatCount : m_RepeatsRemaining - 1;
    }
}
