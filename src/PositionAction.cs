/*
 * Moves, scales and/or rotates an object to match a target object's transform or a random point in
 * a region, either at once or over time with LeanTween, then sends m_FinishedEvent. OnAction first
 * cancels tweens recorded by an earlier call, then reads the target values and either applies them
 * directly or starts one tween per enabled channel. Each of those tweens is recorded in
 * m_CurrentTweens so that Cancel can stop them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PositionAction : SingleAction
{
	public TweenType m_Easing = TweenType.linear;

	[Tooltip("Uses self if null.")]
	public GameObject m_MoveObject;

	public GameObject m_TargetObject;

	public BoxCollider2D m_TargetRegion;

	public bool m_Local;

	public float m_Time;

	public bool m_Position = true;

	public bool m_LocalScale;

	public bool m_Rotation;

	public string m_FinishedEvent = "Moved";

	/// <summary>
	/// Tweens started by the last timed OnAction; Cancel stops them and empties the list.
	/// </summary>
	private List<LTDescr> m_CurrentTweens = new List<LTDescr>();

	public override void OnAction()
	{
		base.OnAction();
		Cancel();
		GameObject moveObject = (m_MoveObject ? m_MoveObject : base.gameObject);
		// These defaults stay in place when neither target is set. With only a region, the
		// position comes from it and scale and angle keep their defaults.
		Vector2 position = Vector2.zero;
		Vector2 scale = Vector2.one;
		float angle = 0f;
		if (m_TargetObject)
		{
			position = (m_Local ? ((Vector2)m_TargetObject.transform.localPosition) : ((Vector2)m_TargetObject.transform.position));
			scale = m_TargetObject.transform.localScale;
			angle = Helpers.GetAngle(m_TargetObject.transform);
		}
		else if (m_TargetRegion)
		{
			position = m_TargetRegion.RandomPoint();
		}
		// A zero or negative time applies the values in this same call and sends the finished
		// event immediately.
		if (m_Time <= 0f)
		{
			if (m_Position)
			{
				if (m_Local)
				{
					moveObject.transform.localPosition = position;
				}
				else
				{
					moveObject.transform.position = position;
				}
			}
			if (m_LocalScale)
			{
				moveObject.transform.localScale = scale;
			}
			if (m_Rotation)
			{
				Helpers.SetAngle(moveObject.transform, angle);
			}
			OnComplete();
		}
		else
		{
			LTDescr tween = null;
			if (m_Position)
			{
				tween = (m_Local ? LeanTween.moveLocal(moveObject, position, m_Time).setEase(m_Easing) : LeanTween.move(moveObject, position, m_Time).setEase(m_Easing));
				m_CurrentTweens.Add(tween);
			}
			if (m_LocalScale)
			{
				tween = LeanTween.scale(moveObject, scale, m_Time).setEase(m_Easing);
				m_CurrentTweens.Add(tween);
			}
			if (m_Rotation)
			{
				tween = LeanTween.rotateZ(moveObject, angle, m_Time).setEase(m_Easing);
				m_CurrentTweens.Add(tween);
			}
			// Only the last tween started gets the completion callback, with rotation taking
			// precedence over scale and scale over position. If no channel is enabled in the timed
			// branch, the finished event is not sent.
			if (tween != null)
			{
				tween.setOnComplete(OnComplete);
			}
		}
	}

	public void Cancel()
	{
		LeanTween.cancel(base.gameObject);
		m_CurrentTweens.ForEach(delegate (LTDescr t)
		{
			t.cancel();
		});
		m_CurrentTweens.Clear();
	}

	private void OnComplete()
	{
		Events.Send(this, m_FinishedEvent, this);
	}
}
