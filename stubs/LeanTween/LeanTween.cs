// Small working replacement of the tween library (LeanTween fork, global namespace): tween creation, cancel, the easing evaluator and the per-frame driver.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts tweens on game objects. Every tween advances once a frame, by Time.deltaTime, from a
/// hidden "~LeanTween" object that is created on demand and made again after it was destroyed.
/// </summary>
public static class LeanTween
{
    private static readonly List<LTDescr> s_Tweens = new List<LTDescr>();
    private static LeanTweenDriver s_Driver;

    // ---- Creation ----------------------------------------------------------------------------

    /// <summary>Moves the object's world position to a_To.</summary>
    public static LTDescr move(GameObject a_Object, Vector3 a_To, float a_Time)
    {
        return Add(new LTDescr(LTDescr.Kind.Move, a_Object, a_Time) { m_ToVector = a_To });
    }

    /// <summary>Moves the object's local position to a_To.</summary>
    public static LTDescr moveLocal(GameObject a_Object, Vector3 a_To, float a_Time)
    {
        return Add(new LTDescr(LTDescr.Kind.MoveLocal, a_Object, a_Time) { m_ToVector = a_To });
    }

    /// <summary>Turns the object's world Euler angles to a_To, each axis the short way round.</summary>
    public static LTDescr rotate(GameObject a_Object, Vector3 a_To, float a_Time)
    {
        return Add(new LTDescr(LTDescr.Kind.Rotate, a_Object, a_Time) { m_ToVector = a_To });
    }

    /// <summary>Turns the object's world Z angle to a_To degrees, the short way round.</summary>
    public static LTDescr rotateZ(GameObject a_Object, float a_To, float a_Time)
    {
        return Add(new LTDescr(LTDescr.Kind.RotateZ, a_Object, a_Time) { m_ToValue = a_To });
    }

    /// <summary>Scales the object's local scale to a_To.</summary>
    public static LTDescr scale(GameObject a_Object, Vector3 a_To, float a_Time)
    {
        return Add(new LTDescr(LTDescr.Kind.Scale, a_Object, a_Time) { m_ToVector = a_To });
    }

    /// <summary>
    /// Fades to alpha a_To: the SpriteRenderer colour if the object has one, else the material
    /// colour of every renderer on the object and its children.
    /// </summary>
    public static LTDescr alpha(GameObject a_Object, float a_To, float a_Time)
    {
        return Add(new LTDescr(LTDescr.Kind.Alpha, a_Object, a_Time) { m_ToValue = a_To });
    }

    /// <summary>
    /// Tints to a_To (alpha included): the SpriteRenderer colour if the object has one, else the
    /// material colour of every renderer on the object and its children.
    /// </summary>
    public static LTDescr color(GameObject a_Object, Color a_To, float a_Time)
    {
        return Add(new LTDescr(LTDescr.Kind.Color, a_Object, a_Time) { m_ToColor = a_To });
    }

    /// <summary>Fades the alpha of the object's TextMesh colour to a_To.</summary>
    public static LTDescr textAlpha(GameObject a_Object, float a_To, float a_Time)
    {
        return Add(new LTDescr(LTDescr.Kind.TextAlpha, a_Object, a_Time) { m_ToValue = a_To });
    }

    /// <summary>
    /// Tweens the float "_Percent" of the object's renderer material (SpriteRenderer, else
    /// LineRenderer, else any Renderer) to a_To; ink drawings read how far they are shown from it.
    /// </summary>
    public static LTDescr ink(GameObject a_Object, float a_To, float a_Time)
    {
        return Add(new LTDescr(LTDescr.Kind.Ink, a_Object, a_Time) { m_ToValue = a_To });
    }

    /// <summary>Calls a_OnUpdate each frame with a vector going from a_From to a_To.</summary>
    public static LTDescr value(GameObject a_Object, Action<Vector3> a_OnUpdate, Vector3 a_From, Vector3 a_To, float a_Time)
    {
        LTDescr tween = new LTDescr(LTDescr.Kind.ValueVector3, a_Object, a_Time);
        tween.m_FromVector = a_From;
        tween.m_ToVector = a_To;
        tween.m_OnUpdateVector3 = a_OnUpdate;
        return Add(tween);
    }

    /// <summary>
    /// Calls a_OnUpdate each frame with a value going from a_From to a_To and the parameter given
    /// with setOnUpdateParam.
    /// </summary>
    public static LTDescr value(GameObject a_Object, Action<float, object> a_OnUpdate, float a_From, float a_To, float a_Time)
    {
        LTDescr tween = new LTDescr(LTDescr.Kind.ValueFloat, a_Object, a_Time);
        tween.m_FromValue = a_From;
        tween.m_ToValue = a_To;
        tween.m_OnUpdateFloatObject = a_OnUpdate;
        return Add(tween);
    }

    /// <summary>Calls a_Callback after a_Delay seconds; bound to no object.</summary>
    public static LTDescr delayedCall(float a_Delay, Action a_Callback)
    {
        return Add(new LTDescr(LTDescr.Kind.Call, null, a_Delay) { m_OnComplete = a_Callback });
    }

    /// <summary>Calls a_Callback after a_Delay seconds unless a_Object is destroyed or cancelled first.</summary>
    public static LTDescr delayedCall(GameObject a_Object, float a_Delay, Action a_Callback)
    {
        return Add(new LTDescr(LTDescr.Kind.Call, a_Object, a_Delay) { m_OnComplete = a_Callback });
    }

    // ---- Cancel and evaluation ---------------------------------------------------------------

    /// <summary>Stops every tween on a_Object (not its children) without calling its callbacks.</summary>
    public static void cancel(GameObject a_Object)
    {
        if (ReferenceEquals(a_Object, null))
        {
            return;
        }

        foreach (LTDescr tween in s_Tweens.ToArray())
        {
            if (ReferenceEquals(tween.Target, a_Object))
            {
                tween.cancel();
            }
        }
    }

    /// <summary>
    /// The eased value between a_From and a_To at a_Ratio (0 gives a_From, 1 gives a_To). The ratio
    /// is not clamped.
    /// </summary>
    public static float tween(float a_From, float a_To, float a_Ratio, TweenType a_Ease)
    {
        float change = a_To - a_From;
        float t = a_Ratio;
        switch (a_Ease)
        {
            case TweenType.easeOutQuad:
                return -change * t * (t - 2f) + a_From;
            case TweenType.easeInOutQuad:
                t *= 2f;
                if (t < 1f)
                {
                    return change * 0.5f * t * t + a_From;
                }

                t -= 1f;
                return -change * 0.5f * (t * (t - 2f) - 1f) + a_From;
            default:
                return change * t + a_From;
        }
    }

    // ---- Bookkeeping -------------------------------------------------------------------------

    internal static void Remove(LTDescr a_Tween)
    {
        s_Tweens.Remove(a_Tween);
    }

    private static LTDescr Add(LTDescr a_Tween)
    {
        EnsureDriver();
        s_Tweens.Add(a_Tween);
        return a_Tween;
    }

    /// <summary>
    /// Makes the driver object when there is none. A destroyed driver means the world was reset,
    /// so tweens left from before are dropped.
    /// </summary>
    private static void EnsureDriver()
    {
        if (s_Driver != null)
        {
            return;
        }

        if (!ReferenceEquals(s_Driver, null))
        {
            DropAll();
        }

        GameObject driverObject = new GameObject("~LeanTween");
        UnityEngine.Object.DontDestroyOnLoad(driverObject);
        s_Driver = driverObject.AddComponent<LeanTweenDriver>();
    }

    internal static void DriverDestroyed(LeanTweenDriver a_Driver)
    {
        if (ReferenceEquals(a_Driver, s_Driver))
        {
            DropAll();
            s_Driver = null;
        }
    }

    private static void DropAll()
    {
        foreach (LTDescr tween in s_Tweens)
        {
            tween.m_Cancelled = true;
        }

        s_Tweens.Clear();
    }

    /// <summary>
    /// Advances every tween that exists when the frame's update starts; tweens made by callbacks
    /// during it begin on the next frame.
    /// </summary>
    internal static void Advance(float a_DeltaTime)
    {
        if (s_Tweens.Count == 0)
        {
            return;
        }

        foreach (LTDescr tween in s_Tweens.ToArray())
        {
            if (tween.m_Cancelled)
            {
                continue;
            }

            tween.Advance(a_DeltaTime);
        }
    }
}

/// <summary>Hidden behaviour that advances all tweens in its Update.</summary>
internal sealed class LeanTweenDriver : MonoBehaviour
{
    private void Update()
    {
        LeanTween.Advance(Time.deltaTime);
    }

    private void OnDestroy()
    {
        LeanTween.DriverDestroyed(this);
    }
}
