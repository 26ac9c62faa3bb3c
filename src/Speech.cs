/*
 * Drives a speech bubble whose rigidbody trails a character's head. Setting a line fills the text,
 * sizes the frame around it and computes how long the bubble may stay. Each frame, a force pulls
 * the bubble back once it drifts past the trail distance. The character is told to say a null line
 * when the bubble stretches too far or its time runs out. Show and Hide toggle an animator flag
 * and subscribe to language changes, while OnHideAnimationEnd restores scale and deactivates
 * everything. Follow must be set before Update or placement do anything, because it supplies the
 * head transform.
 */
using System.Collections;
using UnityEngine;

public class Speech : MonoBehaviour
{
	public TextMeshController m_TextMeshController;

	public RectTransform m_Dialogue;

	public Vector2 m_Border = Vector2.zero;

	public float m_FollowForce = 1f;

	public float m_TrailDistance;

	public float m_PlacementDistance;

	public float m_MaxStretchDistance;

	public Rigidbody2D m_Bubble;

	public Transform m_StemStart;

	public PhysicsRope m_Rope;

	static public float m_AudioFadeTime = 0.4f;

	public Animator m_Animator;

	private SpeechLine m_SpeechLine;

	private bool m_SpeechStay;

	private float m_SpeechTime;

	public float m_StayTime = 2f;

	public float m_PopTimeBase = 1f;

	public float m_PopTimeCharacter = 0.05f;

	private float m_PopTimeCalculated;

	public float m_MinTime = 1f;

	private Transform m_FollowTransform;

	private Character m_FollowCharacter;

	public Character Follow
	{
		get
		{
			return this.m_FollowCharacter;
		}
		// The value must be non-null, because its head transform is cached here for placement and
		// the stem.
		set
		{
			this.m_FollowCharacter = value;
			this.m_FollowTransform = this.m_FollowCharacter.m_Head.transform;
		}
	}

	/// <summary>
	/// An inactive bubble can always be interrupted. Otherwise the line must have been up longer
	/// than the stay time (staying speech) or the minimum time; with the defaults that is 2 s or 1
	/// s.
	/// </summary>
	public bool CanInterrupt
	{
		get
		{
			if (!Helpers.activeSelfT(base.gameObject))
			{
				return true;
			}
			if (this.m_SpeechStay)
			{
				return this.m_SpeechTime > this.m_StayTime;
			}
			return this.m_SpeechTime > this.m_MinTime;
		}
	}

	private void Awake()
	{
		base.transform.position = Vector2.right * 1000f;
	}

	private void Start()
	{
		if(m_Dialogue == null || m_TextMeshController == null)
		{
			Debug.LogWarning("Speech has no dialogue or text.");
		}
		if(m_Bubble == null)
		{
			Debug.LogWarning("Speech dialogue has no rigidbody.");
		}
		// The object stays active through its first frame and is deactivated only at that frame's
		// end.
		StartCoroutine(WaitAndHide());
	}

	IEnumerator WaitAndHide()
	{
		yield return new WaitForEndOfFrame();
		gameObject.SetActive(false);
	}

	public void Show()
	{
		this.m_Dialogue.gameObject.SetActive(true);
		this.m_TextMeshController.gameObject.SetActive(true);
		// Both parts start at zero scale; OnHideAnimationEnd puts them back to unit scale.
		this.m_Dialogue.transform.localScale = Vector3.zero;
		this.m_TextMeshController.transform.localScale = Vector3.zero;
		base.gameObject.SetActive(true);
		this.m_Animator.SetBool("IsShowing", true);
		DeepSingleton<Language>.Instance.OnLanguageChanged += this.OnLanguageChanged;
	}

	public void Hide()
	{
		// The animator is touched only while active, but the language handler is removed either
		// way.
		if (base.gameObject.activeSelf)
		{
			this.m_Animator.SetBool("IsShowing", false);
		}
		DeepSingleton<Language>.Instance.OnLanguageChanged -= this.OnLanguageChanged;
	}

	/// <summary>
	/// Undoes Show: hides both parts, restores unit scale and deactivates the bubble.
	/// </summary>
	public void OnHideAnimationEnd()
	{
		this.m_Dialogue.gameObject.SetActive(false);
		this.m_TextMeshController.gameObject.SetActive(false);
		this.m_Dialogue.transform.localScale = Vector3.one;
		this.m_TextMeshController.transform.localScale = Vector3.one;
		base.gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		LeanTween.cancel(this.m_Dialogue.gameObject);
		LeanTween.cancel(this.m_TextMeshController.gameObject);
		// The language singleton may already be gone during teardown, so it is touched only when
		// instantiated.
		if (DeepSingleton<Language>.Instantiated)
		{
			DeepSingleton<Language>.Instance.OnLanguageChanged -= this.OnLanguageChanged;
		}
	}

	public void SmartPlacement()
	{
		Vector2 bubblePosition = this.m_Bubble.transform.position;
		// Within the trail distance the bubble keeps its place. Beyond it, the bubble jumps to the
		// placement distance along the camera's up direction from the head.
		if (((Vector2)this.m_Bubble.transform.position - (Vector2)this.m_FollowTransform.position).magnitude > this.m_TrailDistance)
		{
			bubblePosition = this.m_FollowTransform.position + CameraController.Instance.transform.up * this.m_PlacementDistance;
		}
		this.m_Bubble.transform.position = bubblePosition;
		this.RotateToCamera();
		if (this.m_Rope && this.m_Rope.m_Transforms.Count >= 2)
		{
			Vector2 headPosition = this.m_FollowTransform.position;
			// The first and last links are left alone. Interior link i goes to fraction i/Count of
			// the way from head to bubble; with 4 links, links 1 and 2 sit at 1/4 and 2/4.
			for (int i = 1; i < this.m_Rope.m_Transforms.Count - 1; i++)
			{
				Rigidbody2D link = this.m_Rope.m_Transforms[i].GetComponent<Rigidbody2D>();
				if (link)
				{
					Vector2 linkPosition = Vector2.Lerp(headPosition, bubblePosition, (float)i / (float)this.m_Rope.m_Transforms.Count);
					link.MovePosition(linkPosition);
					// The transform is set directly and the velocity zeroed, so the link is in
					// place at once with no leftover motion.
					link.transform.position = linkPosition;
					link.velocity = Vector2.zero;
				}
			}
			TransformSpline spline = this.m_Rope.GetComponent<TransformSpline>();
			if (spline)
			{
				// The spline is refreshed straight away so the rope is drawn along the new link
				// positions.
				spline.Update();
			}
		}
	}

	private void RotateToCamera()
	{
		Rigidbody2D body = this.m_Bubble.GetComponent<Rigidbody2D>();
		if (body)
		{
			float angle = Helpers.GetAngle(CameraController.Instance.transform);
			this.m_Bubble.MoveRotation(angle);
			Helpers.SetAngle(this.m_Bubble.transform, angle, false);
		}
	}

	private void OnLanguageChanged()
	{
		this.m_TextMeshController.GetComponent<LocalisedText>().UpdateText();
		// Re-reading the same line fetches the text in the new language, but it also restarts the
		// speech timer.
		this.SetSpeechLine(this.m_SpeechLine, this.m_SpeechStay);
	}

	public void SetSpeechLine(SpeechLine a_Line, bool a_SpeechStay)
	{
		this.m_SpeechLine = a_Line;
		this.m_SpeechStay = a_SpeechStay;
		// Resetting the timer makes both the interrupt check and the pop check count from this
		// line; a_Line must be non-null.
		this.m_SpeechTime = 0f;
		string text = a_Line.Get();
		this.SetText(text);
	}

	private void SetText(string a_Text)
	{
		TextMesh textMesh = this.m_TextMeshController.GetComponent<TextMesh>();
		textMesh.text = a_Text;
		this.m_TextMeshController.Update();
		if (this.m_Rope && MonoSingleton<Level>.Instance)
		{
			LineRenderer line = this.m_Rope.GetComponent<LineRenderer>();
			if (line)
			{
				line.startColor = MonoSingleton<Level>.Instance.m_SpeechColor;
				line.endColor = MonoSingleton<Level>.Instance.m_SpeechColor;
			}
		}
		if (this.m_Dialogue)
		{
			// The frame is the text size plus the border. Text of 2×1 with border (0.4,0.2) gives
			// 2.4×1.2, lifted 0.6−0.1 = 0.5 above the text's local position.
			Vector2 sizeDelta = new Vector2(this.m_TextMeshController.TextWidth + this.m_Border.x, this.m_TextMeshController.TextHeight + this.m_Border.y);
			Vector3 lift = new Vector3(0f, sizeDelta.y * 0.5f - this.m_Border.y * 0.5f, 0f);
			this.m_Dialogue.transform.localPosition = textMesh.transform.localPosition + lift;
			this.m_Dialogue.sizeDelta = sizeDelta;
		}
		// Display time grows with length: with the defaults, 40 characters give 1 + 0.05 × 40 = 3
		// s.
		this.m_PopTimeCalculated = this.m_PopTimeBase + this.m_PopTimeCharacter * a_Text.Length;
	}

	private void Update()
	{
		if (this.Follow && this.m_Bubble)
		{
			this.m_StemStart.position = this.m_FollowTransform.position;
			// The offset is measured from the character's root, while the stem and the placement
			// use the head.
			Vector2 offset = this.m_Bubble.transform.position - this.Follow.transform.position;
			if (offset.magnitude > this.m_TrailDistance)
			{
				// The force points back along the offset and scales with game time, so it stops
				// while no game time passes.
				this.m_Bubble.AddForce(-offset * this.m_FollowForce * GameTime.delta, ForceMode2D.Force);
			}
			if (offset.magnitude > this.m_MaxStretchDistance)
			{
				this.m_FollowCharacter.Say(null, false);
			}
			// The pop time only ends the line while the character is not speaking out loud.
			if (this.m_SpeechTime > this.m_PopTimeCalculated && !this.m_FollowCharacter.IsSpeakingOutLoud)
			{
				this.m_FollowCharacter.Say(null, false);
			}
			this.RotateToCamera();
		}
		// The timer advances every frame, even when no character is followed.
		this.m_SpeechTime += GameTime.delta;
	}

	private void OnDrawGizmosSelected()
	{
		if (this.m_Dialogue)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawWireSphere(this.m_Bubble.transform.position, this.m_TrailDistance);
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere(this.m_Bubble.transform.position, this.m_PlacementDistance);
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(this.m_Bubble.transform.position, this.m_MaxStretchDistance);
		}
	}
}
