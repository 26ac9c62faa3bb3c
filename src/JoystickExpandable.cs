/*
 * Defines input bindings for a button, a single analog axis and an X/Y axis pair. Each binding
 * holds a code and one input name per platform. Prefix puts the same string in front of the code
 * and every platform name. GetCopy makes a memberwise copy, so a template can be copied and its
 * copy prefixed without changing the template. AxisButton treats an analog value as a button by
 * comparing its current and previous samples against the shared ButtonThreshold from Controls.
 */
using System;
using UnityEngine;

public abstract class JoystickExpandable
{
    public abstract void Prefix(string a_Prefix);
    public abstract JoystickExpandable GetCopy();
}

[Serializable]
public class ControllerButton : JoystickExpandable
{
    public string m_Code;
    public string m_Button_Windows;
    public string m_Button_MacOS;
    public string m_Button_Linux;

    public override void Prefix(string a_Prefix)
    {
        m_Code = a_Prefix + m_Code;
        m_Button_Windows = a_Prefix + m_Button_Windows;
        m_Button_MacOS = a_Prefix + m_Button_MacOS;
        m_Button_Linux = a_Prefix + m_Button_Linux;
    }

    public override JoystickExpandable GetCopy()
    {
        // This is a shallow copy. The string fields are shared at first, but Prefix assigns new
        // strings, so prefixing the copy leaves the original unchanged.
        return MemberwiseClone() as JoystickExpandable;
    }

    public string Button
    {
        get
        {
            // This returns the Windows name on every platform; the macOS and Linux names are only
            // touched by Prefix.
            return m_Button_Windows;
        }
    }
}

[Serializable]
public class AxisButton : JoystickExpandable
{
    public string m_Code;
    public string m_Axis_Windows;
    public string m_Axis_MacOS;
    public string m_Axis_Linux;
    [HideInInspector]
    public float m_Value;
    [HideInInspector]
    public float m_LastValue;

    public override void Prefix(string a_Prefix)
    {
        m_Code = a_Prefix + m_Code;
        m_Axis_Windows = a_Prefix + m_Axis_Windows;
        m_Axis_MacOS = a_Prefix + m_Axis_MacOS;
        m_Axis_Linux = a_Prefix + m_Axis_Linux;
    }

    public override JoystickExpandable GetCopy()
    {
        return MemberwiseClone() as JoystickExpandable;
    }

    public string Axis
    {
        get
        {
            return m_Axis_Windows;
        }
    }

    public bool Down()
    {
        // This is true only when the value crosses above the threshold between the two samples,
        // and both comparisons are strict. With a threshold of 0.5, going from 0.3 to 0.7 counts
        // as Down, but going from 0.5 to 0.7 does not.
        return m_LastValue < DeepSingleton<Controls>.Instance.ButtonThreshold && m_Value > DeepSingleton<Controls>.Instance.ButtonThreshold;
    }

    public bool Up()
    {
        // This is the mirror of Down. With a threshold of 0.5, going from 0.7 to 0.2 counts as Up,
        // while a value resting at exactly 0.5 never counts as Up or Down.
        return m_LastValue > DeepSingleton<Controls>.Instance.ButtonThreshold && m_Value < DeepSingleton<Controls>.Instance.ButtonThreshold;
    }

    public bool Held()
    {
        return m_Value > DeepSingleton<Controls>.Instance.ButtonThreshold;
    }

    public void Reset()
    {
        m_LastValue = 0f;
        m_Value = 0f;
    }
}

[Serializable]
public class ControlAxisSet : JoystickExpandable
{
    public string m_Code;
    public string m_AxisX_Windows;
    public string m_AxisY_Windows;
    public string m_AxisX_MacOS;
    public string m_AxisY_MacOS;
    public string m_AxisX_Linux;
    public string m_AxisY_Linux;

    public override void Prefix(string a_Prefix)
    {
        m_Code = a_Prefix + m_Code;
        m_AxisX_Windows = a_Prefix + m_AxisX_Windows;
        m_AxisY_Windows = a_Prefix + m_AxisY_Windows;
        m_AxisX_MacOS = a_Prefix + m_AxisX_MacOS;
        m_AxisY_MacOS = a_Prefix + m_AxisY_MacOS;
        m_AxisX_Linux = a_Prefix + m_AxisX_Linux;
        m_AxisY_Linux = a_Prefix + m_AxisY_Linux;
    }

    public override JoystickExpandable GetCopy()
    {
        return MemberwiseClone() as JoystickExpandable;
    }

    public string AxisX
    {
        get
        {
            return m_AxisX_Windows;
        }
    }

    public string AxisY
    {
        get
        {
            return m_AxisY_Windows;
        }
    }
}
