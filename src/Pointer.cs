/*
 * A per-character cursor that moves each frame from absolute or relative controller input and
 * holds at most one IPointerTarget, which it hovers, presses and drags. Update picks a mode from
 * the pause state and the current layer. In the level it hovers useables or shows Walk/Dot icons
 * and starts pathfinding on a primary press; in a micro it sends hover, down, drag and up calls to
 * MicroObjects. UpdateLayer moves the object between the Default, Pause and Micros layers and
 * converts its position between level and micro space when that happens. SetTarget is where
 * targets are entered and left, and the Icon setter rebuilds the child graphic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Pointer : MonoBehaviour
{
  public IPointerTarget Target
  {
    get
    {
      return this.m_Target;
    }
  }

  /// <summary>
  /// Enter fires only for a new, non-null target that accepts this pointer. Leave fires on the old
  /// target whenever it changes, and OnPointerUp follows if a drag was active, so clearing the
  /// target after a release ends the drag. The new target's enter runs before the old target's
  /// leave. With a_SetIcon false the icon is left alone, which lets UpdateInLevel choose Walk or
  /// Dot itself.
  /// </summary>
  public void SetTarget(IPointerTarget a_Target, bool a_SetIcon = true)
  {
      IPointerTarget previousTarget = this.m_Target;
      bool wasDragging = this.m_Drag;
      this.m_Target = a_Target;
      // The drag flag is cleared on every call, even when the same target is set again.
      this.m_Drag = false;
      if (this.m_Target != null && this.m_Target != previousTarget && this.m_Target.CanPointerInteract(this))
      {
          if (a_SetIcon)
          {
              this.Icon = this.m_Target.GetPointerIcon();
          }
          this.m_Target.OnPointerEnter(this);
      }
      else if (this.m_Target == null && a_SetIcon)
      {
          this.Icon = PointerIcon.Default;
      }
      if (previousTarget != null && a_Target != previousTarget)
      {
          previousTarget.OnPointerLeave(this);
          if (wasDragging)
          {
              previousTarget.OnPointerUp(this);
          }
      }
  }

  /// <summary>
  /// The getter reports whether the GameObject is active, not m_Visible. The setter stores the flag
  /// and re-guesses the layer, and the flag is only read on the level branch of UpdateLayer.
  /// </summary>
  public bool Visible
  {
    get
    {
      return this.gameObject.activeSelfT();
    }
    set
    {
      this.m_Visible = value;
      this.UpdateLayer(PointerLayer.Unknown);
    }
  }

  public bool IsDragging
  {
    get
    {
      return this.m_Drag;
    }
  }

  /// <summary>
  /// Forwards to the current graphic and does nothing when there is none.
  /// </summary>
  public bool IsHoverAnim
  {
    set
    {
      if (this.m_Graphic == null)
        return;
      this.m_Graphic.IsHoverAnim = value;
    }
  }

  public bool InMicro
  {
    get
    {
      return this.gameObject.layer == LayerMask.NameToLayer("Micros");
    }
  }

  public PointerIcon Icon
  {
    get
    {
      return this.m_Icon;
    }
    // Assigning the current icon is a no-op, so the graphic is only rebuilt on a real change.
    set
    {
      if (this.m_Icon == value)
        return;
      this.m_Icon = value;
      // Without a matching pair, the existing children stay and m_Graphic is cleared, so
      // IsHoverAnim then does nothing.
      PointerIconPair iconPair = this.m_IconSprites.Find(i => i.m_Icon == value);
      if (iconPair != null)
      {
        // Every child except the one named "GlitchSpawner" is removed before the new graphic is
        // added.
        this.transform.DestroyChildren(false, new List<string>() { "GlitchSpawner" });
        this.m_Graphic = Instantiate<PointerGraphic>(iconPair.m_GraphicPrefab, Vector3.zero, Quaternion.identity);
        this.m_Graphic.transform.SetParent(this.transform, false);
        this.m_Graphic.Setup(this.m_Character.m_Identity);
        // The new graphic takes the pointer's current layer, so it matches whatever UpdateLayer
        // last set.
        this.m_Graphic.gameObject.SetLayer(this.gameObject.layer, true);
      }
      else
        this.m_Graphic = null;
    }
  }

  public DistanceJoint2D Joint
  {
    get
    {
      return this.GetComponent<DistanceJoint2D>();
    }
  }

  /// <summary>
  /// Converts between a world point and the connected body's local space. Both directions assume
  /// that a joint which exists has a connected body, and the getter returns zero when there is no
  /// joint.
  /// </summary>
  public Vector2 JointAnchor
  {
    get
    {
      if (this.Joint)
        return this.Joint.connectedBody.transform.TransformPoint(this.Joint.connectedAnchor);
      return Vector2.zero;
    }
    set
    {
      if (!this.Joint)
        return;
      this.Joint.connectedAnchor = this.Joint.connectedBody.transform.InverseTransformPoint(value);
    }
  }

  public Character m_Character;
  [SerializeField]
  private PointerHint m_PointerHintPrefab;
  public float m_JointDistance = 0.01f;
  public float m_Radius = 0.2f;
  public float m_Speed = 4f;
  public List<PointerIconPair> m_IconSprites = new List<PointerIconPair>();
  private PointerLayer m_Layer = PointerLayer.Unknown;
  private bool m_DebugLayer = false;
  private IPointerTarget m_Target = null;
  private bool m_Drag = false;
  private float m_WalkHoverDistance = 0.4f;
  private bool m_Visible = true;
  private PointerGraphic m_Graphic = null;
  /// <summary>
  /// Starting as Invalid means the first assignment of Default is not skipped by the equality check
  /// in the Icon setter.
  /// </summary>
  private PointerIcon m_Icon = PointerIcon.Invalid;

  private void Awake()
  {
      // With m_Target null, SetTarget takes its null branch and sets the Default icon, so the
      // first graphic is built here.
      this.SetTarget(null, true);
      this.Icon = PointerIcon.Default;
  }

  private void Start()
  {
      // The hint is parented under the interface's pointer group, and Create binds it to this
      // pointer.
      PointerHint hint = UnityEngine.Object.Instantiate<PointerHint>(this.m_PointerHintPrefab, this.transform.position, this.transform.rotation, SceneSingleton<Interface>.Instance.m_PointerGroup).GetComponent<PointerHint>();
      hint.Create(this);
  }

  /// <summary>
  /// Unknown is resolved in order Level, then Pause, then Micro, with later checks winning. If the
  /// game is paused while an active MicroBehaviour exists, the result is Micro. m_Layer keeps the
  /// previous layer, so positions are converted only on a transition.
  /// </summary>
  public void UpdateLayer(PointerLayer a_ToLayer = PointerLayer.Unknown)
  {
      MicroBehaviour microBehaviour = this.m_Character.GetComponent<MicroBehaviour>();
      Micro micro = microBehaviour ? microBehaviour.Micro : null;
      // This is false whenever Controls has not been instantiated.
      bool pointerInLevels = DeepSingleton<Controls>.Instantiated && this.m_Character.Controller.PointerInLevels;
      if (this.m_DebugLayer)
          Debug.Log("Updating pointer layer for " + this.m_Character.name);
      if (a_ToLayer == PointerLayer.Unknown)
      {
          a_ToLayer = PointerLayer.Level;
          if (DeepSingleton<GameTime>.Instantiated && DeepSingleton<GameTime>.Instance.IsPaused)
              a_ToLayer = PointerLayer.Pause;
          if (microBehaviour && microBehaviour.isActiveAndEnabled)
              a_ToLayer = PointerLayer.Micro;
          if (this.m_DebugLayer)
              Debug.Log("Guessing layer " + a_ToLayer.ToString());
      }
      if (this.m_DebugLayer)
          Debug.Log("Setting to layer " + a_ToLayer.ToString());
      if (a_ToLayer == PointerLayer.Pause)
      {
          this.gameObject.SetLayer(LayerMask.NameToLayer("Pause"), true);
          if (this.m_Layer == PointerLayer.Level)
              this.transform.position = MonoSingleton<CameraController>.Instance.LevelToMicro((Vector2)this.transform.position);
          this.gameObject.SetActiveT(pointerInLevels);
      }
      else if (a_ToLayer == PointerLayer.Micro)
      {
          this.gameObject.SetLayer(LayerMask.NameToLayer("Micros"), true);
          // When pointers are used in levels, the position carries over from the level. Otherwise
          // the micro supplies a start point for this character's identity.
          if (pointerInLevels)
          {
              if (this.m_Layer == PointerLayer.Level)
                  this.transform.position = MonoSingleton<CameraController>.Instance.LevelToMicro((Vector2)this.transform.position);
          }
          else if (micro != null)
          {
              Vector3 pointerStart = micro.PointerStart(this.m_Character.m_Identity);
              this.transform.position = pointerStart;
          }
          // The pointer stays active in a micro only when that micro has m_Interaction set.
          this.gameObject.SetActiveT(micro && micro.m_Interaction);
      }
      else
      {
          this.gameObject.SetLayer(LayerMask.NameToLayer("Default"), true);
          // Any previous layer other than Level, including the initial Unknown, is mapped back
          // with MicroToLevel, provided a CameraController exists.
          if (this.m_Layer != PointerLayer.Level && MonoSingleton<CameraController>.Instantiated)
              this.transform.position = MonoSingleton<CameraController>.Instance.MicroToLevel((Vector2)this.transform.position);
          this.gameObject.SetActiveT(pointerInLevels && this.m_Visible);
      }
      this.m_Layer = a_ToLayer;
  }

  private void Update()
  {
      // GameTime is read here without an instantiation check.
      if (DeepSingleton<GameTime>.Instance.IsPaused)
          this.UpdateInMenu();
      else if (this.InMicro)
          this.UpdateInMicro();
      else
          this.UpdateInLevel();
  }

  private void UpdateInMenu()
  {
      if (!this.gameObject.activeSelfT())
          return;
      if (this.m_Character.Controller.PointerType == InputPointerType.Absolute)
          this.MoveAbsolute();
      else
          this.MoveRelativeWithinScreen(false);
  }

  private void UpdateInLevel()
  {
      if (!this.gameObject.activeSelfT())
          return;
      if (this.m_Character.Controller.PointerType == InputPointerType.Absolute)
          this.MoveAbsolute();
      else
          this.MoveRelativeWithinScreen(true);
      PathBehaviour pathBehaviour = this.m_Character.GetComponent<PathBehaviour>();
      // With path control disabled, the pointer moves but neither hovers nor walks.
      if (!pathBehaviour.enabled)
          return;
      Useable useable = null;
      bool walkToPopup = false;
      Collider2D dialogueHit = Physics2D.OverlapPoint((Vector2)this.transform.position, 1 << LayerMask.NameToLayer("Dialogue"));
      if (dialogueHit)
      {
          Popup popup = dialogueHit.GetComponentInParent<Popup>();
          if (popup)
          {
              useable = popup.m_PopupPoint.Useable;
              // If the character is not yet among the popup's hovering identities, the pointer
              // walks to the popup instead of targeting it.
              walkToPopup = !popup.GetHover().Contains(this.m_Character.m_Identity);
          }
      }
      if (useable == null)
          useable = MonoSingleton<Level>.Instance.GetHoveredUseable((Vector2)this.transform.position, this.m_Character.GetResourceType());
      if (useable && !walkToPopup)
      {
          this.SetTarget(useable, true);
      }
      else
      {
          this.SetTarget(null, false);
          PathfindingNode end = null;
          PathfindingNode start = null;
          Vector2 walkPoint = Vector2.zero;
          if (walkToPopup)
          {
              walkPoint = (Vector2)useable.SelectionPoint.transform.position;
          }
          else
          {
              Pathfinding pathfinding = MonoSingleton<Level>.Instance.Pathfinding;
              walkPoint = pathfinding.ClosestPointOnPath((Vector2)this.transform.position, out end, out start, PathfindingNode.FloorAndLadder, this.m_Character.m_Identity);
          }
          // This reads as (end && distance < 0.4) || walkToPopup. For example, a closest path
          // point 0.3 away with an end node shows Walk, while 0.5 away shows Dot.
          if (end && Vector2.Distance(walkPoint, (Vector2)this.transform.position) < this.m_WalkHoverDistance || walkToPopup)
              this.Icon = PointerIcon.Walk;
          else
              this.Icon = PointerIcon.Dot;
      }
      // Continue only on a primary press this frame, with either a target or the Walk icon, and
      // with path control active.
      if (!this.m_Character.Controller.PrimaryDown(Separation.Individual) || this.Target == null && this.Icon != PointerIcon.Walk || !pathBehaviour.ActiveControl)
          return;
      // In walk mode the destination is the pointer's own position.
      Vector2 endPosition = (Vector2)this.transform.position;
      // The facing is reset first so a facing from an earlier move is not reused.
      pathBehaviour.EndFacing = Facing.None;
      if (useable == null)
          useable = this.Target as Useable;
      if (useable)
      {
          // A MoveTo entry matching this identity gives an exact stand point and facing; otherwise
          // the useable's selection point is used.
          MoveTo moveTo = useable.m_MoveTo.FirstOrDefault(m => Helpers.Match(m.m_Identity, this.m_Character.m_Identity));
          if (moveTo != null)
          {
              endPosition = moveTo.Position;
              pathBehaviour.EndFacing = moveTo.m_Facing;
          }
          else
              endPosition = (Vector2)useable.SelectionPoint.transform.position;
      }
      pathBehaviour.MoveShortestPath(endPosition);
  }

  private void UpdateInMicro()
  {
      if (!this.gameObject.activeSelfT())
          return;
      MicroObject microObject = null;
      int selectionLayer = LayerMask.NameToLayer("MicroSelection");
      Collider2D selectionHit = Physics2D.OverlapPoint((Vector2)this.transform.position, 1 << selectionLayer);
      if (selectionHit)
      {
          MicroObject candidate = selectionHit.gameObject.GetComponentInParent<MicroObject>();
          // A candidate counts only if it accepts this pointer, is selectable, and is selectable
          // by this identity.
          if (candidate && candidate.CanPointerInteract(this) && candidate.m_Selectable && Helpers.Match(candidate.m_SelectableBy, this.m_Character.m_Identity))
              microObject = candidate;
      }
      // While dragging, the target is kept even after the pointer leaves it.
      if (microObject != this.Target as MicroObject && !this.IsDragging)
          this.SetTarget(microObject, true);
      bool primaryDown = this.m_Character.Controller.PrimaryDown(Separation.Individual);
      // A press sends OnPointerDown and starts the drag that SetTarget later ends.
      if (primaryDown && this.Target != null)
      {
          this.Target.OnPointerDown(this);
          this.m_Drag = true;
      }
      if (this.m_Character.Controller.PrimaryUp(Separation.Individual))
          this.SetTarget(null, true);
      // If the drag or hover callback reports handled, the pointer does not move this frame, so
      // the target consumes the input.
      bool handled = false;
      if (this.Target != null)
      {
          if (this.IsDragging)
              handled |= this.Target.OnPointerDrag(this, this.m_Character.Controller);
          else if (this.Target.CanPointerInteract(this))
              handled |= this.Target.OnPointerHover(this, this.m_Character.Controller);
          // A target whose GameObject has become inactive is dropped.
          if (this.Target.GetGameObject() != null && !this.Target.GetGameObject().activeSelfT())
              this.SetTarget(null, true);
      }
      if (handled)
          return;
      if (this.m_Character.Controller.PointerType != InputPointerType.Absolute)
          this.MoveRelativeWithinRegion();
      else
          this.MoveAbsolute();
  }

  private void UpdateHints()
  {
  }

  private void MoveRelativeWithinScreen(bool a_LevelSpace)
  {
    Vector2 move = this.m_Character.Controller.Direction(Separation.Individual) * this.m_Speed * Time.deltaTime;
    // The step is direction × m_Speed × Time.deltaTime, then clamped to the screen.
    this.transform.position = MonoSingleton<CameraController>.Instance.ClampToScreen((Vector2) this.transform.position + move, a_LevelSpace, true);
  }

  /// <summary>
  /// Keeps relative motion inside colliders on the PointerRegion layer. A step that ends inside a
  /// region is accepted as it is. Otherwise a ray cast back along the step finds the region edge,
  /// and a second ray cast along that edge's inward normal measures the shortest way back.
  /// </summary>
  private void MoveRelativeWithinRegion()
  {
    float step = this.m_Speed * GameTime.delta;
    Vector2 newPosition = this.m_Character.Controller.Direction(Separation.Individual) * step + (Vector2) this.transform.position;
    Vector2 move = newPosition - (Vector2) this.transform.position;
    int regionMask = 1 << LayerMask.NameToLayer("PointerRegion");
    if (Physics2D.OverlapPoint(newPosition, regionMask))
    {
      this.transform.position = newPosition;
    }
    else
    {
      RaycastHit2D edgeHit = Physics2D.Raycast(newPosition, -move, float.MaxValue, regionMask);
      RaycastHit2D normalHit = Physics2D.Raycast(newPosition, -edgeHit.normal, float.MaxValue, regionMask);
      // If the normal ray hits no farther away than the back ray, the point is pushed out along
      // the normal, which keeps the motion parallel to the edge; for example, a diagonal step into
      // a flat wall slides along it. Otherwise the point is pulled straight back along the step.
      if (normalHit.collider != null && normalHit.distance <= edgeHit.distance)
        this.transform.position = newPosition - edgeHit.normal * normalHit.distance;
      else
        this.transform.position = newPosition - move.normalized * edgeHit.distance;
    }
  }

  private void MoveAbsolute()
  {
      Vector2 screenPosition = this.m_Character.Controller.Position();
      if (this.InMicro)
          screenPosition = MonoSingleton<CameraController>.Instance.LevelToMicro(screenPosition);
      this.transform.position = screenPosition;
  }

  private void OnDrawGizmos()
  {
    Gizmos.color = Color.magenta;
    Gizmos.DrawWireSphere(this.transform.position, this.m_Radius);
  }
}
