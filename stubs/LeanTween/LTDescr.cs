// Small working replacement of the tween library (LeanTween fork, global namespace): LTDescr, one running tween.
using System;
using UnityEngine;

/// <summary>
/// One tween: what it changes, its duration, delay, easing and callbacks. The start value is read
/// when the delay has passed, so setters called right after creation still apply.
/// </summary>
public class LTDescr
{
    internal enum Kind
    {
        Move,
        MoveLocal,
        Rotate,
        RotateZ,
        Scale,
        Alpha,
        Color,
        TextAlpha,
        Ink,
        ValueVector3,
        ValueFloat,
        Call,
    }

    private const string InkProperty = "_Percent";

    private readonly Kind m_Kind;
    private readonly GameObject m_Target;
    private readonly bool m_HasTarget;
    private readonly float m_Time;

    private float m_Delay;
    private TweenType m_Ease = TweenType.linear;
    private float m_Passed;
    private bool m_Started;

    internal bool m_Cancelled;

    internal Vector3 m_FromVector;
    internal Vector3 m_ToVector;
    internal float m_FromValue;
    internal float m_ToValue;
    internal Color m_FromColor;
    internal Color m_ToColor;

    internal Action m_OnComplete;
    internal Action<Vector3> m_OnUpdateVector3;
    internal Action<float, object> m_OnUpdateFloatObject;
    private object m_OnUpdateParam;

    internal LTDescr(Kind a_Kind, GameObject a_Target, float a_Time)
    {
        m_Kind = a_Kind;
        m_Target = a_Target;
        m_HasTarget = !ReferenceEquals(a_Target, null);
        m_Time = a_Time;
    }

    /// <summary>The object tweened; null for a delayed call bound to no object.</summary>
    internal GameObject Target
    {
        get { return m_Target; }
    }

    // ---- Settings ----------------------------------------------------------------------------

    /// <summary>Seconds to wait before the tween starts.</summary>
    public LTDescr setDelay(float a_Delay)
    {
        m_Delay = a_Delay;
        return this;
    }

    public LTDescr setEase(TweenType a_Ease)
    {
        m_Ease = a_Ease;
        return this;
    }

    /// <summary>Called once when the tween has reached its end value.</summary>
    public LTDescr setOnComplete(Action a_OnComplete)
    {
        m_OnComplete = a_OnComplete;
        return this;
    }

    /// <summary>The object passed as the second argument of a value tween's update callback.</summary>
    public LTDescr setOnUpdateParam(object a_Param)
    {
        m_OnUpdateParam = a_Param;
        return this;
    }

    /// <summary>Stops the tween where it is, without calling its callbacks.</summary>
    public void cancel()
    {
        m_Cancelled = true;
        LeanTween.Remove(this);
    }

    // ---- Running -----------------------------------------------------------------------------

    internal void Advance(float a_DeltaTime)
    {
        if (m_HasTarget && m_Target == null)
        {
            // The object was destroyed: the tween ends silently.
            cancel();
            return;
        }

        float delta = a_DeltaTime;
        if (m_Delay > 0f)
        {
            m_Delay -= delta;
            if (m_Delay > 0f)
            {
                return;
            }

            delta = -m_Delay;
            m_Delay = 0f;
        }

        if (!m_Started)
        {
            m_Started = true;
            ReadStart();
        }

        m_Passed += delta;
        float ratio = m_Time > 0f ? Mathf.Clamp01(m_Passed / m_Time) : 1f;
        float eased = LeanTween.tween(0f, 1f, ratio, m_Ease);
        Apply(eased);
        if (m_Cancelled)
        {
            return;
        }

        if (ratio >= 1f)
        {
            m_Cancelled = true;
            LeanTween.Remove(this);
            if (m_OnComplete != null)
            {
                m_OnComplete();
            }
        }
    }

    /// <summary>Reads the start value from the target when the tween begins.</summary>
    private void ReadStart()
    {
        switch (m_Kind)
        {
            case Kind.Move:
                m_FromVector = m_Target.transform.position;
                break;
            case Kind.MoveLocal:
                m_FromVector = m_Target.transform.localPosition;
                break;
            case Kind.Scale:
                m_FromVector = m_Target.transform.localScale;
                break;
            case Kind.Rotate:
                m_FromVector = m_Target.transform.eulerAngles;
                m_ToVector = new Vector3(
                    ClosestAngle(m_FromVector.x, m_ToVector.x),
                    ClosestAngle(m_FromVector.y, m_ToVector.y),
                    ClosestAngle(m_FromVector.z, m_ToVector.z));
                break;
            case Kind.RotateZ:
                m_FromValue = m_Target.transform.eulerAngles.z;
                m_ToValue = ClosestAngle(m_FromValue, m_ToValue);
                break;
            case Kind.Alpha:
                m_FromValue = ReadColor().a;
                break;
            case Kind.Color:
                m_FromColor = ReadColor();
                break;
            case Kind.TextAlpha:
            {
                TextMesh text = m_Target.GetComponent<TextMesh>();
                m_FromValue = text != null ? text.color.a : m_ToValue;
                break;
            }
            case Kind.Ink:
            {
                Material material = InkMaterial();
                m_FromValue = material != null && material.HasProperty(InkProperty) ? material.GetFloat(InkProperty) : 0f;
                break;
            }
        }
    }

    /// <summary>Writes the value at eased progress a_Eased (0 start, 1 end) to the target.</summary>
    private void Apply(float a_Eased)
    {
        switch (m_Kind)
        {
            case Kind.Move:
                m_Target.transform.position = Lerp(m_FromVector, m_ToVector, a_Eased);
                break;
            case Kind.MoveLocal:
                m_Target.transform.localPosition = Lerp(m_FromVector, m_ToVector, a_Eased);
                break;
            case Kind.Scale:
                m_Target.transform.localScale = Lerp(m_FromVector, m_ToVector, a_Eased);
                break;
            case Kind.Rotate:
                m_Target.transform.eulerAngles = Lerp(m_FromVector, m_ToVector, a_Eased);
                break;
            case Kind.RotateZ:
            {
                Vector3 angles = m_Target.transform.eulerAngles;
                m_Target.transform.eulerAngles = new Vector3(angles.x, angles.y, Lerp(m_FromValue, m_ToValue, a_Eased));
                break;
            }
            case Kind.Alpha:
                WriteAlpha(Lerp(m_FromValue, m_ToValue, a_Eased));
                break;
            case Kind.Color:
                WriteColor(new Color(
                    Lerp(m_FromColor.r, m_ToColor.r, a_Eased),
                    Lerp(m_FromColor.g, m_ToColor.g, a_Eased),
                    Lerp(m_FromColor.b, m_ToColor.b, a_Eased),
                    Lerp(m_FromColor.a, m_ToColor.a, a_Eased)));
                break;
            case Kind.TextAlpha:
            {
                TextMesh text = m_Target.GetComponent<TextMesh>();
                if (text != null)
                {
                    Color color = text.color;
                    color.a = Lerp(m_FromValue, m_ToValue, a_Eased);
                    text.color = color;
                }

                break;
            }
            case Kind.Ink:
            {
                Material material = InkMaterial();
                if (material != null)
                {
                    material.SetFloat(InkProperty, Lerp(m_FromValue, m_ToValue, a_Eased));
                }

                break;
            }
            case Kind.ValueVector3:
                if (m_OnUpdateVector3 != null)
                {
                    m_OnUpdateVector3(Lerp(m_FromVector, m_ToVector, a_Eased));
                }

                break;
            case Kind.ValueFloat:
                if (m_OnUpdateFloatObject != null)
                {
                    m_OnUpdateFloatObject(Lerp(m_FromValue, m_ToValue, a_Eased), m_OnUpdateParam);
                }

                break;
        }
    }

    // ---- Colour targets ----------------------------------------------------------------------

    /// <summary>The current colour: the SpriteRenderer's, else the first renderer material's.</summary>
    private Color ReadColor()
    {
        SpriteRenderer sprite = m_Target.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            return sprite.color;
        }

        foreach (Renderer renderer in m_Target.GetComponentsInChildren<Renderer>())
        {
            return MaterialColor(renderer.material);
        }

        return Color.white;
    }

    private void WriteColor(Color a_Color)
    {
        SpriteRenderer sprite = m_Target.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            sprite.color = a_Color;
            return;
        }

        foreach (Renderer renderer in m_Target.GetComponentsInChildren<Renderer>())
        {
            Material material = renderer.material;
            if (material != null)
            {
                material.color = a_Color;
            }
        }
    }

    private void WriteAlpha(float a_Alpha)
    {
        SpriteRenderer sprite = m_Target.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            Color color = sprite.color;
            color.a = a_Alpha;
            sprite.color = color;
            return;
        }

        foreach (Renderer renderer in m_Target.GetComponentsInChildren<Renderer>())
        {
            Material material = renderer.material;
            if (material != null)
            {
                Color color = MaterialColor(material);
                color.a = a_Alpha;
                material.color = color;
            }
        }
    }

    private static Color MaterialColor(Material a_Material)
    {
        return a_Material != null ? a_Material.color : Color.white;
    }

    /// <summary>The material whose "_Percent" an ink tween drives, as TweenProperties picks it.</summary>
    private Material InkMaterial()
    {
        Renderer renderer = m_Target.GetComponent<SpriteRenderer>();
        if (renderer == null)
        {
            renderer = m_Target.GetComponent<LineRenderer>();
        }

        if (renderer == null)
        {
            renderer = m_Target.GetComponent<Renderer>();
        }

        return renderer != null ? renderer.material : null;
    }

    // ---- Maths -------------------------------------------------------------------------------

    private static float Lerp(float a_From, float a_To, float a_T)
    {
        return a_From + (a_To - a_From) * a_T;
    }

    private static Vector3 Lerp(Vector3 a_From, Vector3 a_To, float a_T)
    {
        return new Vector3(Lerp(a_From.x, a_To.x, a_T), Lerp(a_From.y, a_To.y, a_T), Lerp(a_From.z, a_To.z, a_T));
    }

    /// <summary>a_To moved by whole turns to lie within 180 degrees of a_From.</summary>
    private static float ClosestAngle(float a_From, float a_To)
    {
        float difference = (a_To - a_From) % 360f;
        if (difference > 180f)
        {
            difference -= 360f;
        }
        else if (difference < -180f)
        {
            difference += 360f;
        }

        return a_From + difference;
    }
}
