using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves, scales and/or rotates an object to match a target object or a random point in a region,
/// instantly or as tweens, then sends m_FinishedEvent.
/// </summary>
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

	private List<LTDescr> m_CurrentTweens = new List<LTDescr>();

	public override void OnAction()
	{
		base.OnAction();
		// Cancelling first stops tweens from an earlier call from fighting the new ones or firing
		// a stale finished event.
		Cancel();
		GameObject gameObject = (m_MoveObject ? m_MoveObject : base.gameObject);
		Vector2 vector = Vector2.zero;
		Vector2 vector2 = Vector2.one;
		float z = 0f;
		// With neither target nor region set, the destination is the origin with unit scale and
		// zero angle.
		if ((bool)m_TargetObject)
		{
			vector = (m_Local ? ((Vector2)m_TargetObject.transform.localPosition) : ((Vector2)m_TargetObject.transform.position));
			vector2 = m_TargetObject.transform.localScale;
			z = Helpers.GetAngle(m_TargetObject.transform);
		}
		else if ((bool)m_TargetRegion)
		{
			// A region only supplies a position; scale and rotation keep the defaults of one and
			// zero.
			vector = m_TargetRegion.RandomPoint();
		}
		// A zero or negative time applies everything at once and sends the finished event in the
		// same call.
		if (m_Time <= 0f)
		{
			if (m_Position)
			{
				if (m_Local)
				{
					gameObject.transform.localPosition = vector;
				}
				else
				{
					gameObject.transform.position = vector;
				}
			}
			if (m_LocalScale)
			{
				gameObject.transform.localScale = vector2;
			}
			if (m_Rotation)
			{
				Helpers.SetAngle(gameObject.transform, z);
			}
			OnComplete();
		}
		else
		{
			LTDescr lTDescr = null;
			if (m_Position)
			{
				lTDescr = (m_Local ? LeanTween.moveLocal(gameObject, vector, m_Time).setEase(m_Easing) : LeanTween.move(gameObject, vector, m_Time).setEase(m_Easing));
				m_CurrentTweens.Add(lTDescr);
			}
			if (m_LocalScale)
			{
				lTDescr = LeanTween.scale(gameObject, vector2, m_Time).setEase(m_Easing);
				m_CurrentTweens.Add(lTDescr);
			}
			if (m_Rotation)
			{
				lTDescr = LeanTween.rotateZ(gameObject, z, m_Time).setEase(m_Easing);
				m_CurrentTweens.Add(lTDescr);
			}
			// Only the last tween started gets the completion callback; all share m_Time, so they
			// finish together. If no channel is enabled, no event is ever sent.
			if (lTDescr != null)
			{
				lTDescr.setOnComplete(OnComplete);
			}
		}
	}

	public void Cancel()
	{
		// This cancels tweens on this object, which can differ from the moved object; the stored
		// list covers that case.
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
