/*
 * Configurable tween run in two stages. Tween stores the object, action and targets and schedules
 * OnBegin after the delay. OnBegin captures the current value for a later reset, works out the
 * target position, scale and angle, and starts a LeanTween for the action. OnComplete fires the
 * end event, optionally restores the captured value, runs the callback and may destroy or
 * deactivate the object. m_Tween holds first the delayed call and then the real tween, so
 * IsRunning covers the wait too and Cancel stops either stage.
 */
using System;
using UnityEngine;

[Serializable]
public class TweenProperties
{
	/// <summary>
	/// Set by Tween and null until then; Cancel and OnBegin both check it.
	/// </summary>
	private GameObject mt_Object;

	public float m_Time;

	public float m_Delay;

	public bool m_Play = true;

	public TweenType m_Easing = TweenType.linear;

	/// <summary>
	/// When false, the object's own position, scale and angle are kept as targets; alpha and
	/// percent go back to their current values.
	/// </summary>
	public bool m_UseTarget = true;

	[Space(0.1f)]
	public string m_StartEvent = string.Empty;

	[Space(0.1f)]
	public bool m_HideDuringDelay;

	public bool m_Interrupt;

	public string m_EndEvent = string.Empty;

	/// <summary>
	/// When true, the object jumps to the initial value or offset before the tween starts.
	/// </summary>
	public bool m_UseInitial;

	public bool m_ResetOnEnd;

	public bool m_DestroyOnEnd;

	public bool m_DeactivateOnEnd;

	private TweenAction mt_Action = TweenAction.MoveX;

	private Transform mt_TargetTransform;

	private Vector3 mt_TargetVector = Vector3.zero;

	private float mt_TargetValue;

	private Transform mt_InitialTransform;

	private Vector3 mt_InitialVector = Vector3.zero;

	private float mt_InitialValue;

	private Action m_ResetCallback;

	/// <summary>
	/// Captured in OnBegin and written back in OnComplete when m_ResetOnEnd is set.
	/// </summary>
	private float m_ResetValue;

	private Vector3 m_ResetVector = Vector3.zero;

	private LTDescr m_Tween;

	public bool IsRunning 
    {
		get
		{
			return this.m_Tween != null;
		}
	}

	public void Cancel()
	{
		// Before the first Tween call mt_Object is null, so nothing is cancelled.
		if (this.m_Tween != null && this.mt_Object != null)
		{
			this.m_Tween.cancel();
			this.m_Tween = null;
		}
	}

	public void Tween(GameObject a_Object, TweenAction a_Action, Action a_Callback, Transform a_TargetTransform = null, Vector3 a_TargetVector = default(Vector3), float a_TargetValue = 0f, Transform a_InitialTransform = null, Vector3 a_InitialVector = default(Vector3), float a_InitialValue = 0f)
	{
		// With m_Play off nothing is stored or scheduled, so the callback never runs.
		if (!this.m_Play)
		{
			return;
		}
		this.mt_Object = a_Object;
		this.mt_Action = a_Action;
		this.m_ResetCallback = a_Callback;
		this.mt_TargetTransform = a_TargetTransform;
		this.mt_TargetVector = a_TargetVector;
		this.mt_TargetValue = a_TargetValue;
		this.mt_InitialTransform = a_InitialTransform;
		this.mt_InitialVector = a_InitialVector;
		this.mt_InitialValue = a_InitialValue;
		if (this.m_HideDuringDelay)
		{
			// The object comes back in OnBegin once the delay has passed.
			a_Object.SetActive(false);
		}
		// The delayed call is kept in m_Tween, so cancelling during the delay also prevents
		// OnBegin.
		this.m_Tween = LeanTween.delayedCall(this.m_Delay, new Action(this.OnBegin));
	}

	private Renderer GetRenderer(GameObject a_Object)
	{
		Renderer renderer = a_Object.GetComponent<SpriteRenderer>();
		if (renderer == null)
		{
			renderer = a_Object.GetComponent<LineRenderer>();
		}
		return renderer;
	}

	private void OnBegin()
	{
		// The object may have been destroyed during the delay, and Unity's null check then stops
		// here.
		if (this.mt_Object == null)
		{
			return;
		}
        if (this.m_StartEvent != string.Empty)
        {
            Events.Send(this.mt_Object, this.m_StartEvent, this.mt_Object);
        }
        if (this.m_Interrupt)
        {
            // This cancels the delayed call that is firing now and clears m_Tween before the new
            // tween replaces it.
            this.Cancel();
        }
        if (this.m_HideDuringDelay)
        {
            this.mt_Object.SetActive(true);
        }
		// determine target
		Vector3 translation = this.mt_Object.transform.position;
		// The target transform's world position wins; otherwise the vector is an offset, so
		// (1,0,0) plus (0,2,0) gives (1,2,0).
		if (this.m_UseTarget)
		{
			if (this.mt_TargetTransform)
			{
				translation = this.mt_TargetTransform.position;
			}
			else
			{
				translation += this.mt_TargetVector;
			}
		}
		Vector3 scale = this.mt_Object.transform.localScale;
		if (this.m_UseTarget)
		{
			if (this.mt_TargetTransform)
			{
				scale = this.mt_TargetTransform.localScale;
			}
			else
			{
				// Unlike position, the vector is taken as an absolute scale rather than an offset.
				scale = this.mt_TargetVector;
			}
		}
		float angle = Helpers.GetAngle(this.mt_Object.transform);
		if (this.m_UseTarget)
		{
			if (this.mt_TargetTransform)
			{
				angle = Helpers.GetAngle(this.mt_TargetTransform);
			}
			else
			{
				// The target value is an absolute angle here.
				angle = this.mt_TargetValue;
			}
		}
		// determine tween action
		Renderer renderer = this.GetRenderer(this.mt_Object);
		// Either can be null when the object has no sprite or line renderer.
		Material material = renderer ? renderer.material : null;
		switch (this.mt_Action)
		{
		case TweenAction.AlphaX:
		{
			this.m_ResetValue = Helpers.GetAlpha(renderer);
			// Without a target the fade returns to the current alpha. With an initial value of 0
			// and a current alpha of 1, the object fades in.
			if (!this.m_UseTarget)
			{
				this.mt_TargetValue = this.m_ResetValue;
			}
			if (this.m_UseInitial)
			{
				Helpers.SetAlpha(renderer, this.mt_InitialValue);
			}
			this.m_Tween = LeanTween.alpha(this.mt_Object, this.mt_TargetValue, this.m_Time);
			break;
		}
		case TweenAction.TextAlphaX:
		{
			TextMesh textMesh = this.mt_Object.GetComponent<TextMesh>();
			this.m_ResetValue = textMesh.color.a;
			if (!this.m_UseTarget)
			{
				this.mt_TargetValue = this.m_ResetValue;
			}
			if (this.m_UseInitial)
			{
				Color color = textMesh.color;
				color.a = this.mt_InitialValue;
				textMesh.color = color;
			}
			this.m_Tween = LeanTween.textAlpha(this.mt_Object, this.mt_TargetValue, this.m_Time);
			break;
		}
		case TweenAction.PercentX:
		{
			// With no material or no _Percent property, the tween still runs towards
			// mt_TargetValue, but no reset value is captured.
			if (material != null)
			{
				if (!material.HasProperty("_Percent"))
				{
					Debug.LogWarning(string.Concat(new string[]
					{
						"Material ",
						material.name,
						" for renderer ",
						renderer.name,
						" on object ",
						renderer.gameObject.name,
						" does not have property _Percent"
					}));
				}
				else
				{
					this.m_ResetValue = material.GetFloat("_Percent");
					if (!this.m_UseTarget)
					{
						this.mt_TargetValue = this.m_ResetValue;
					}
					if (this.m_UseInitial)
					{
						material.SetFloat("_Percent", this.mt_InitialValue);
					}
				}
			}
			this.m_Tween = LeanTween.ink(this.mt_Object, this.mt_TargetValue, this.m_Time);
			break;
		}
		case TweenAction.MoveX:
		{
			// reset position
			this.m_ResetVector = this.mt_Object.transform.localPosition;
			// The reset stores the local position, while the initial transform and the move target
			// are in world space.
			if (this.m_UseInitial)
			{
				if (this.mt_InitialTransform)
				{
					this.mt_Object.transform.position = this.mt_InitialTransform.position;
				}
				else
				{
					this.mt_Object.transform.position += this.mt_InitialVector;
				}
			}
			this.m_Tween = LeanTween.move(this.mt_Object, translation, this.m_Time);
			break;
		}
		case TweenAction.MoveLocalX:
		{
			// A target transform's world position is turned into the parent's local space; a
			// vector offset is added to the local position as given.
			Vector3 finalLocal = (!this.mt_TargetTransform) ? this.mt_Object.transform.localPosition + translation - this.mt_Object.transform.position : this.mt_Object.transform.parent.InverseTransformPoint(translation);
			// The reset is stored after the target has been worked out from the position before
			// any initial jump.
			this.m_ResetVector = this.mt_Object.transform.localPosition;
			if (this.m_UseInitial)
			{
				if (this.mt_InitialTransform)
				{
					this.mt_Object.transform.position = this.mt_InitialTransform.position;
				}
				else
				{
					// A vector offset moves local position, whereas an initial transform sets
					// world position.
					this.mt_Object.transform.localPosition += this.mt_InitialVector;
				}
			}
			this.m_Tween = LeanTween.moveLocal(this.mt_Object, finalLocal, this.m_Time);
			break;
		}
		case TweenAction.RotateX:
		{
			this.m_ResetValue = Helpers.GetAngle(this.mt_Object.transform);
			if (this.m_UseInitial)
			{
				if (this.mt_InitialTransform)
				{
					Helpers.SetAngle(this.mt_Object.transform, Helpers.GetAngle(this.mt_InitialTransform), false);
				}
				else
				{
					// The initial value is added to the current angle, so the start is relative.
					Helpers.SetAngle(this.mt_Object.transform, Helpers.GetAngle(this.mt_Object.transform) + this.mt_InitialValue, false);
				}
			}
			// Only the z angle is tweened, as suits 2D rotation.
			Vector3 rotation = new Vector3(0f, 0f, angle);
			this.m_Tween = LeanTween.rotate(this.mt_Object, rotation, this.m_Time);
			break;
		}
		case TweenAction.ScaleX:
		{
			this.m_ResetVector = this.mt_Object.transform.localScale;
			if (this.m_UseInitial)
			{
				if (this.mt_InitialTransform)
				{
					this.mt_Object.transform.localScale = this.mt_InitialTransform.localScale;
				}
				else
				{
					// The initial vector is an absolute scale, as with the target.
					this.mt_Object.transform.localScale = this.mt_InitialVector;
				}
			}
			this.m_Tween = LeanTween.scale(this.mt_Object, scale, this.m_Time);
			break;
		}
		default:
			// Any other action just completes; the delay has already been waited out before OnBegin.
			this.m_Tween = LeanTween.delayedCall(this.mt_Object, 0f, new Action(this.OnComplete));
			break;
		}
		if (this.m_Tween != null)
		{
			// m_Delay was waited out before OnBegin, so the tween starts at once.
			this.m_Tween.setEase(this.m_Easing).setOnComplete(new Action(this.OnComplete));
		}
	}

	/// <summary>
	/// Runs in order: end event, reset, callback, destroy, deactivate, then clearing m_Tween so
	/// IsRunning turns false.
	/// </summary>
	private void OnComplete()
	{
        if (this.m_EndEvent != string.Empty)
        {
            Events.Send(this.mt_Object, this.m_EndEvent, this.mt_Object);
        }
		Renderer renderer = this.GetRenderer(this.mt_Object);
		if (this.m_ResetOnEnd)
		{
			switch (this.mt_Action)
			{
			// PercentX has no reset, even with m_ResetOnEnd.
			case TweenAction.PercentX:
				break;
			case TweenAction.AlphaX:
				Helpers.SetAlpha(renderer, this.m_ResetValue);
				break;
			case TweenAction.TextAlphaX:
			{
				TextMesh textMesh = this.mt_Object.GetComponent<TextMesh>();
				Color color = textMesh.color;
				color.a = this.m_ResetValue;
				textMesh.color = color;
				break;
			}
			case TweenAction.MoveX:
				this.mt_Object.transform.localPosition = this.m_ResetVector;
				break;
			case TweenAction.MoveLocalX:
				this.mt_Object.transform.localPosition = this.m_ResetVector;
				break;
			case TweenAction.RotateX:
				Helpers.SetAngle(this.mt_Object.transform, this.m_ResetValue, false);
				break;
			case TweenAction.ScaleX:
				this.mt_Object.transform.localScale = this.m_ResetVector;
				break;
			}
		}
		if (this.m_ResetCallback != null)
		{
			this.m_ResetCallback();
		}
		if (this.m_DestroyOnEnd)
		{
			// Unity defers Destroy to the end of the frame, so the deactivate below still reaches
			// a live object.
			UnityEngine.Object.Destroy(this.mt_Object);
		}
		if (this.m_DeactivateOnEnd)
		{
			this.mt_Object.SetActive(false);
		}
		this.m_Tween = null;
	}
}
