/*
 * Tints the sprite by tweening to a colour chosen from the milk and tea amounts in the
 * description, and only when that combination changes.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class TeaColor : MonoBehaviour {
	public MultiDescription m_MultiDescription;
	public Color m_ColorDefault = Color.white;
	public Color m_ColorWater = Color.white;
	public Color m_ColorMilk = Color.white;

	public float m_TweenTime;

	private string m_CurrentState = string.Empty;
	
	// Update is called once per frame
	void Update () {
		// Both present gives "milkwater"; OnChanged checks milk first, so milk colour wins over
		// water.
		string state = (m_MultiDescription.GetValue(DescriptionType.MILK) > 0 ? "milk" : string.Empty)
						+ (m_MultiDescription.GetValue (DescriptionType.TEA) > 0 ? "water" : string.Empty);
		if (state != m_CurrentState) {
			m_CurrentState = state;
			OnChanged();
		}
	}

	void OnChanged() {
		Color col = m_ColorDefault;
		if (m_CurrentState.Contains("milk")) {
			col = m_ColorMilk;
		} else if (m_CurrentState.Contains("water")) {
			col = m_ColorWater;
		}
		
		// Cancelling first keeps an earlier colour tween from running alongside the new one.
		LeanTween.cancel (this.gameObject);
		LeanTween.color (this.gameObject, col, m_TweenTime);
	}
}
