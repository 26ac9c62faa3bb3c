/*
 * Drives the calendar's day counter. The day stored in GameState rises toward the Storyteller's
 * DisplayDay as game time passes, and each time its whole part changes, the digit meshes, flipbook
 * and date line are refreshed. Reaching the goal calls OnTickReached, and a day at or past
 * m_VoyageDays stops the Storyteller.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Calendar : MonoBehaviour
{
	public SpeechProperties m_Dates;
	public TextMesh m_DateDisplay;
	public string m_StartDate = "03/13/1876";
	public Animator m_Flipbook;
	public List<TextMesh> m_DayNumerals1 = new List<TextMesh>();
	public List<TextMesh> m_DayNumerals2 = new List<TextMesh>();
    public float m_WaitPerIncrement = 2.0f;

    /// <summary>
    /// A float kept in GameState: the whole part is the day shown and the fraction is progress
    /// toward the next day.
    /// </summary>
    private float InternalDay
    {
		get { return DeepSingleton<GameState>.Instance.Calendar; }
        set { DeepSingleton<GameState>.Instance.Calendar = value; }
    }

	private void Start()
	{
        LoadToCurrent();
	}

    public void LoadToCurrent()
    {
        SetDisplay(Mathf.FloorToInt(InternalDay));
    }

	private void Update()
	{
		var goalDay = DeepSingleton<Storyteller>.Instance.DisplayDay;
		if (InternalDay < goalDay && !Helpers.IsMicroOpen())
		{
			var oldDisplay = Mathf.FloorToInt(InternalDay);
			// With m_WaitPerIncrement at 2, each day takes two seconds of GameTime; from 3.9, a
			// 0.2 delta adds 0.1 to reach 4.0, and the display flips from 3 to 4.
			InternalDay += GameTime.delta / m_WaitPerIncrement;
			var newDisplay = Mathf.FloorToInt(InternalDay);
			if (newDisplay >= goalDay)
			{
				// Snapping to the goal ends the advance, since InternalDay is no longer below it,
				// so OnTickReached fires once per goal.
				InternalDay = goalDay;
                DeepSingleton<Storyteller>.Instance.OnTickReached();
            }
			if (oldDisplay != newDisplay)
			{
				SetDisplay(newDisplay);
			}
        }
	}

	private void SetDisplay(int a_Day)
	{
		// D2 pads the day to two digits: day 7 becomes "07", so the first list shows 0 and the
		// second shows 7.
		var displayDay = a_Day.ToString("D2");
		if(m_Flipbook)
		{
			m_Flipbook.SetTrigger("TriggerFlip");
		}
		m_DayNumerals1.ForEach(n => n.text = displayDay[0].ToString());
		m_DayNumerals2.ForEach(n => n.text = displayDay[1].ToString());
		if (m_DateDisplay)
		{
			// The comma-separated date list is indexed from day 1, so day 0 maps to index -1; it and
			// a day past the list show no date.
			var joinedText = m_Dates.m_Lines.Get(Identity.One).Get();
			var splitText = joinedText.Split(',');
			m_DateDisplay.text = splitText.ElementAtOrDefault(a_Day - 1)?.Trim();
		}

		if(a_Day >= DeepSingleton<Storyteller>.Instance.m_VoyageDays)
		{
			DeepSingleton<Storyteller>.Instance.Running = false;
		}
	}
}
