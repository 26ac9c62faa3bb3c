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
  /// Swaps the current target and fires enter/leave events. Enter only fires for a new target that
  /// accepts this pointer; leave fires on the old one whenever the target changes. Passing the same
  /// target again fires nothing.
  /// </summary>
  public void SetTarget(IPointerTarget a_Target, bool a_SetIcon = true)
  {
      // Old target and drag state are captured first because both are overwritten before the leave
      // and release calls below need them.
      IPointerTarget target = this.m_Target;
      bool drag = this.m_Drag;
      this.m_Target = a_Target;
      this.m_Drag = false;
      if (this.m_Target != null && this.m_Target != target && this.m_Target.CanPointerInteract(this))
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
      // A drag still running on the old target is ended with a pointer-up, so it never sees a drag
      // without a release.
      if (target != null && a_Target != target)
      {
          target.OnPointerLeave(this);
          if (drag)
          {
              target.OnPointerUp(this);
          }
      }
  }

  public bool Visible
  {
    get
    {
      // Reports the actual active state, which can differ from m_Visible because UpdateLayer also
      // weighs controller and micro state.
      return this.gameObject.activeSelfT();
    }
    set
    {
      this.m_Visible = value;
      // Visibility only takes effect through UpdateLayer, and only on the level layer; pause and
      // micro layers ignore m_Visible.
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

  public bool IsHoverAnim
  {
    set
    {
      if (!(this.m_Graphic != null))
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
    set
    {
      // Same-icon assignments return early so the graphic is not rebuilt every frame while
      // hovering.
      if (this.m_Icon == value)
        return;
      this.m_Icon = value;
      PointerIconPair pointerIconPair = this.m_IconSprites.Find((Predicate<PointerIconPair>) (i => i.m_Icon == value));
      if (pointerIconPair != null)
      {
        // Old graphics are removed, but any child named "GlitchSpawner" is kept across icon
        // changes.
        this.transform.DestroyChildren(false, new List<string>() { "GlitchSpawner" });
        this.m_Graphic = Instantiate<PointerGraphic>(pointerIconPair.m_GraphicPrefab, Vector3.zero, Quaternion.identity);
        this.m_Graphic.transform.SetParent(this.transform, false);
        this.m_Graphic.Setup(this.m_Character.m_Identity);
        // The new graphic takes this pointer's current layer so it renders with the right camera.
        this.m_Graphic.gameObject.SetLayer(this.gameObject.layer, true);
      }
      else
        this.m_Graphic = (PointerGraphic) null;
    }
  }

  public DistanceJoint2D Joint
  {
    get
    {
      return this.GetComponent<DistanceJoint2D>();
    }
  }

  public Vector2 JointAnchor
  {
    get
    {
      // Anchors are stored relative to the connected body; these accessors convert to and from
      // world space.
      if ((UnityEngine.Object) this.Joint)
        return (Vector2) this.Joint.connectedBody.transform.TransformPoint((Vector3) this.Joint.connectedAnchor);
      return Vector2.zero;
    }
    set
    {
      if (!((UnityEngine.Object) this.Joint))
        return;
      this.Joint.connectedAnchor = (Vector2) this.Joint.connectedBody.transform.InverseTransformPoint((Vector3) value);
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
  private IPointerTarget m_Target = (IPointerTarget) null;
  private bool m_Drag = false;
  private float m_WalkHoverDistance = 0.4f;
  private bool m_Visible = true;
  private PointerGraphic m_Graphic = (PointerGraphic) null;
  /// <summary>
  /// Starts as Invalid so the first Icon assignment is never skipped by the same-value check.
  /// </summary>
  private PointerIcon m_Icon = PointerIcon.Invalid;

  private void Awake()
  {
      // Clears any target before the first icon assignment.
      this.SetTarget((IPointerTarget)null, true);
      this.Icon = PointerIcon.Default;
  }

  private void Start()
  {
      PointerHint component = UnityEngine.Object.Instantiate<PointerHint>(this.m_PointerHintPrefab, this.transform.position, this.transform.rotation, SceneSingleton<Interface>.Instance.m_PointerGroup).GetComponent<PointerHint>();
      component.Create(this);
  }

  /// <summary>
  /// Moves the pointer between the Pause, Micros and Default layers, converting its position
  /// between level and micro space when it crosses over. With Unknown, the layer is picked from
  /// pause and micro state, and micro wins over pause.
  /// </summary>
  public void UpdateLayer(PointerLayer a_ToLayer = PointerLayer.Unknown)
  {
      MicroBehaviour component1 = this.m_Character.GetComponent<MicroBehaviour>();
      Micro micro = (bool)((UnityEngine.Object)component1) ? component1.Micro : (Micro)null;
      // The pointer shows only when controls exist and the controller wants pointers in levels.
      bool flag = DeepSingleton<Controls>.Instantiated && this.m_Character.Controller.PointerInLevels;
      if (this.m_DebugLayer)
          Debug.Log((object)("Updating pointer layer for " + this.m_Character.name));
      if (a_ToLayer == PointerLayer.Unknown)
      {
          a_ToLayer = PointerLayer.Level;
          if (DeepSingleton<GameTime>.Instantiated && DeepSingleton<GameTime>.Instance.IsPaused)
              a_ToLayer = PointerLayer.Pause;
          if ((bool)((UnityEngine.Object)component1) && component1.isActiveAndEnabled)
              a_ToLayer = PointerLayer.Micro;
          if (this.m_DebugLayer)
              Debug.Log((object)("Guessing layer " + a_ToLayer.ToString()));
      }
      if (this.m_DebugLayer)
          Debug.Log((object)("Setting to layer " + a_ToLayer.ToString()));
      if (a_ToLayer == PointerLayer.Pause)
      {
          this.gameObject.SetLayer(LayerMask.NameToLayer("Pause"), true);
          // Only a level-space position needs converting; a pointer already in micro space keeps
          // its position.
          if (this.m_Layer == PointerLayer.Level)
              this.transform.position = MonoSingleton<CameraController>.Instance.LevelToMicro((Vector2)this.transform.position);
          this.gameObject.SetActiveT(flag);
      }
      else if (a_ToLayer == PointerLayer.Micro)
      {
          this.gameObject.SetLayer(LayerMask.NameToLayer("Micros"), true);
          if (flag)
          {
              if (this.m_Layer == PointerLayer.Level)
                  this.transform.position = MonoSingleton<CameraController>.Instance.LevelToMicro((Vector2)this.transform.position);
          }
          else if ((UnityEngine.Object)micro != (UnityEngine.Object)null)
          {
              Vector3 pointerStart = (Vector3)micro.PointerStart(this.m_Character.m_Identity);
              this.transform.position = pointerStart;
          }
          this.gameObject.SetActiveT((UnityEngine.Object)micro && micro.m_Interaction);
      }
      else
      {
          this.gameObject.SetLayer(LayerMask.NameToLayer("Default"), true);
          if (this.m_Layer != PointerLayer.Level && (bool)MonoSingleton<CameraController>.Instantiated)
              this.transform.position = MonoSingleton<CameraController>.Instance.MicroToLevel((Vector2)this.transform.position);
          this.gameObject.SetActiveT(flag && this.m_Visible);
      }
      // Must come last: the conversions above compare against the previous layer.
      this.m_Layer = a_ToLayer;
  }

  private void Update()
  {
      // Pause is checked first, so a paused micro uses menu movement.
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
      PathBehaviour component = this.m_Character.GetComponent<PathBehaviour>();
      // Only the aiming movement runs while path control is off; hover and click handling are
      // skipped.
      if (!component.enabled)
          return;
      Useable useable1 = (Useable)null;
      bool flag = false;
      Collider2D collider2D = Physics2D.OverlapPoint((Vector2)this.transform.position, 1 << LayerMask.NameToLayer("Dialogue"));
      if ((bool)((UnityEngine.Object)collider2D))
      {
          Popup componentInParent = collider2D.GetComponentInParent<Popup>();
          if ((bool)((UnityEngine.Object)componentInParent))
          {
              useable1 = componentInParent.m_PopupPoint.Useable;
              // A popup not hovered by this character stands for a walk-to spot, not for
              // interaction.
              flag = !componentInParent.GetHover().Contains(this.m_Character.m_Identity);
          }
      }
      if (useable1 == (UnityEngine.Object)null)
          useable1 = MonoSingleton<Level>.Instance.GetHoveredUseable((Vector2)this.transform.position, this.m_Character.GetResourceType());
      if ((bool)((UnityEngine.Object)useable1) && !flag)
      {
          this.SetTarget((IPointerTarget)useable1, true);
      }
      else
      {
          this.SetTarget((IPointerTarget)null, false);
          PathfindingNode end1 = (PathfindingNode)null;
          PathfindingNode start1 = (PathfindingNode)null;
          Vector2 vector2_1 = Vector2.zero;
          if (flag)
          {
              vector2_1 = (Vector2)useable1.SelectionPoint.transform.position;
          }
          else
          {
              Pathfinding pathfinding = MonoSingleton<Level>.Instance.Pathfinding;
              vector2_1 = pathfinding.ClosestPointOnPath((Vector2)this.transform.position, out end1, out start1, PathfindingNode.FloorAndLadder, this.m_Character.m_Identity);
          }
          // Walk is shown only within m_WalkHoverDistance (0.4) of walkable floor or ladder, or
          // over a walk-to popup.
          if ((bool)(UnityEngine.Object)end1 && (double)Vector2.Distance(vector2_1, (Vector2)this.transform.position) < (double)this.m_WalkHoverDistance || flag)
              this.Icon = PointerIcon.Walk;
          else
              this.Icon = PointerIcon.Dot;
      }
      // A click only acts when there is a target or a Walk icon, and the path is under active
      // control.
      if (!this.m_Character.Controller.PrimaryDown(Separation.Individual) || !(this.Target != null) && this.Icon != PointerIcon.Walk || !component.ActiveControl)
          return;
      Vector2 endPosition = (Vector2)this.transform.position;
      component.EndFacing = Facing.None;
      if ((UnityEngine.Object)useable1 == (UnityEngine.Object)null)
          useable1 = this.Target as Useable;
      if ((bool)((UnityEngine.Object)useable1))
      {
          // Uses the first MoveTo matching this identity for the end point and facing; otherwise
          // the selection point.
          MoveTo moveTo = ((IEnumerable<MoveTo>)useable1.m_MoveTo).FirstOrDefault<MoveTo>((Func<MoveTo, bool>)(m => Helpers.Match(m.m_Identity, this.m_Character.m_Identity)));
          if (moveTo != null)
          {
              endPosition = moveTo.Position;
              component.EndFacing = moveTo.m_Facing;
          }
          else
              endPosition = (Vector2)useable1.SelectionPoint.transform.position;
      }
      component.MoveShortestPath(endPosition);
  }

  private void UpdateInMicro()
  {
      if (!this.gameObject.activeSelfT())
          return;
      MicroObject microObject = (MicroObject)null;
      int num = LayerMask.NameToLayer("MicroSelection");
      Collider2D collider2D = Physics2D.OverlapPoint((Vector2)this.transform.position, 1 << num);
      if ((bool)((UnityEngine.Object)collider2D))
      {
          MicroObject componentInParent = collider2D.gameObject.GetComponentInParent<MicroObject>();
          if ((bool)((UnityEngine.Object)componentInParent) && componentInParent.CanPointerInteract(this) && componentInParent.m_Selectable && Helpers.Match(componentInParent.m_SelectableBy, this.m_Character.m_Identity))
              microObject = componentInParent;
      }
      // While dragging, the target is kept even if the pointer leaves its collider.
      if ((UnityEngine.Object)microObject != this.Target as MicroObject && !this.IsDragging)
          this.SetTarget((IPointerTarget)microObject, true);
      bool flag1 = this.m_Character.Controller.PrimaryDown(Separation.Individual);
      if (flag1 && this.Target != null)
      {
          this.Target.OnPointerDown(this);
          this.m_Drag = true;
      }
      // Release clears the target, and SetTarget sends the up event for the drag.
      if (this.m_Character.Controller.PrimaryUp(Separation.Individual))
          this.SetTarget((IPointerTarget)null, true);
      bool flag2 = false;
      if (this.Target != null)
      {
          if (this.IsDragging)
              flag2 |= this.Target.OnPointerDrag(this, this.m_Character.Controller);
          else if (this.Target.CanPointerInteract(this))
              flag2 |= this.Target.OnPointerHover(this, this.m_Character.Controller);
          // A target whose object was deactivated is dropped so no stale drag stays.
          if (this.Target.GetGameObject() != (UnityEngine.Object)null && !this.Target.GetGameObject().activeSelfT())
              this.SetTarget((IPointerTarget)null, true);
      }
      // A target that handled drag or hover this frame also takes over the pointer's movement.
      if (flag2)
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
    Vector2 vector2 = this.m_Character.Controller.Direction(Separation.Individual) * this.m_Speed * Time.deltaTime;
    this.transform.position = (Vector3) MonoSingleton<CameraController>.Instance.ClampToScreen((Vector2) this.transform.position + vector2, a_LevelSpace, true);
  }

  private void MoveRelativeWithinRegion()
  {
    // Uses game-time delta, unlike screen movement, which uses Time.deltaTime.
    float num = this.m_Speed * GameTime.delta;
    Vector2 v = this.m_Character.Controller.Direction(Separation.Individual) * num + (Vector2) this.transform.position;
    Vector2 vector2_1 = v - (Vector2) this.transform.position;
    int num1 = 1 << LayerMask.NameToLayer("PointerRegion");
    if ((bool) ((UnityEngine.Object) Physics2D.OverlapPoint(v, num1)))
    {
      this.transform.position = (Vector3) v;
    }
    else
    {
      // Outside any region: cast back along the move to find the edge, then cast along its normal
      // to slide the pointer back inside. Without a region hit the distances are zero and the
      // pointer stays at the new spot.
      RaycastHit2D raycastHit2D = Physics2D.Raycast(v, -vector2_1, float.MaxValue, num1);
      RaycastHit2D result = Physics2D.Raycast(v, -raycastHit2D.normal, float.MaxValue, num1);
      if ((UnityEngine.Object) result.collider != (UnityEngine.Object) null && (double) result.distance <= (double) raycastHit2D.distance)
        this.transform.position = (Vector3) (v - raycastHit2D.normal * result.distance);
      else
        this.transform.position = (Vector3) (v - vector2_1.normalized * raycastHit2D.distance);
    }
  }

  private void MoveAbsolute()
  {
      Vector2 screenPosition = this.m_Character.Controller.Position();
      if (this.InMicro)
          screenPosition = MonoSingleton<CameraController>.Instance.LevelToMicro(screenPosition);
      this.transform.position = (Vector3)screenPosition;
  }

  private void OnDrawGizmos()
  {
    Gizmos.color = Color.magenta;
    Gizmos.DrawWireSphere(((Component) this).transform.position, this.m_Radius);
  }
}
