// Stand-in for the Steam client and Steamworks.NET binding (Steamworks): handle and id structs. No Steam connection.
using System;

namespace Steamworks
{
    // Each handle wraps its raw value, converts to and from it explicitly, and compares by value.
    public struct AppId_t : IEquatable<AppId_t>, IComparable<AppId_t>
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }

        public override string ToString()
        {
            return m_AppId.ToString();
        }

        public override bool Equals(object other)
        {
            return other is AppId_t && this == (AppId_t)other;
        }

        public override int GetHashCode()
        {
            return m_AppId.GetHashCode();
        }

        public static bool operator ==(AppId_t x, AppId_t y)
        {
            return x.m_AppId == y.m_AppId;
        }

        public static bool operator !=(AppId_t x, AppId_t y)
        {
            return !(x == y);
        }

        public static explicit operator AppId_t(uint value)
        {
            return new AppId_t(value);
        }

        public static explicit operator uint(AppId_t that)
        {
            return that.m_AppId;
        }

        public bool Equals(AppId_t other)
        {
            return m_AppId == other.m_AppId;
        }

        public int CompareTo(AppId_t other)
        {
            return m_AppId.CompareTo(other.m_AppId);
        }
    }

    public struct ControllerHandle_t : IEquatable<ControllerHandle_t>, IComparable<ControllerHandle_t>
    {
        public ulong m_ControllerHandle;

        public ControllerHandle_t(ulong value)
        {
            m_ControllerHandle = value;
        }

        public override string ToString()
        {
            return m_ControllerHandle.ToString();
        }

        public override bool Equals(object other)
        {
            return other is ControllerHandle_t && this == (ControllerHandle_t)other;
        }

        public override int GetHashCode()
        {
            return m_ControllerHandle.GetHashCode();
        }

        public static bool operator ==(ControllerHandle_t x, ControllerHandle_t y)
        {
            return x.m_ControllerHandle == y.m_ControllerHandle;
        }

        public static bool operator !=(ControllerHandle_t x, ControllerHandle_t y)
        {
            return !(x == y);
        }

        public static explicit operator ControllerHandle_t(ulong value)
        {
            return new ControllerHandle_t(value);
        }

        public static explicit operator ulong(ControllerHandle_t that)
        {
            return that.m_ControllerHandle;
        }

        public bool Equals(ControllerHandle_t other)
        {
            return m_ControllerHandle == other.m_ControllerHandle;
        }

        public int CompareTo(ControllerHandle_t other)
        {
            return m_ControllerHandle.CompareTo(other.m_ControllerHandle);
        }
    }

    public struct ControllerActionSetHandle_t : IEquatable<ControllerActionSetHandle_t>, IComparable<ControllerActionSetHandle_t>
    {
        public ulong m_ControllerActionSetHandle;

        public ControllerActionSetHandle_t(ulong value)
        {
            m_ControllerActionSetHandle = value;
        }

        public override string ToString()
        {
            return m_ControllerActionSetHandle.ToString();
        }

        public override bool Equals(object other)
        {
            return other is ControllerActionSetHandle_t && this == (ControllerActionSetHandle_t)other;
        }

        public override int GetHashCode()
        {
            return m_ControllerActionSetHandle.GetHashCode();
        }

        public static bool operator ==(ControllerActionSetHandle_t x, ControllerActionSetHandle_t y)
        {
            return x.m_ControllerActionSetHandle == y.m_ControllerActionSetHandle;
        }

        public static bool operator !=(ControllerActionSetHandle_t x, ControllerActionSetHandle_t y)
        {
            return !(x == y);
        }

        public static explicit operator ControllerActionSetHandle_t(ulong value)
        {
            return new ControllerActionSetHandle_t(value);
        }

        public static explicit operator ulong(ControllerActionSetHandle_t that)
        {
            return that.m_ControllerActionSetHandle;
        }

        public bool Equals(ControllerActionSetHandle_t other)
        {
            return m_ControllerActionSetHandle == other.m_ControllerActionSetHandle;
        }

        public int CompareTo(ControllerActionSetHandle_t other)
        {
            return m_ControllerActionSetHandle.CompareTo(other.m_ControllerActionSetHandle);
        }
    }

    public struct ControllerDigitalActionHandle_t : IEquatable<ControllerDigitalActionHandle_t>, IComparable<ControllerDigitalActionHandle_t>
    {
        public ulong m_ControllerDigitalActionHandle;

        public ControllerDigitalActionHandle_t(ulong value)
        {
            m_ControllerDigitalActionHandle = value;
        }

        public override string ToString()
        {
            return m_ControllerDigitalActionHandle.ToString();
        }

        public override bool Equals(object other)
        {
            return other is ControllerDigitalActionHandle_t && this == (ControllerDigitalActionHandle_t)other;
        }

        public override int GetHashCode()
        {
            return m_ControllerDigitalActionHandle.GetHashCode();
        }

        public static bool operator ==(ControllerDigitalActionHandle_t x, ControllerDigitalActionHandle_t y)
        {
            return x.m_ControllerDigitalActionHandle == y.m_ControllerDigitalActionHandle;
        }

        public static bool operator !=(ControllerDigitalActionHandle_t x, ControllerDigitalActionHandle_t y)
        {
            return !(x == y);
        }

        public static explicit operator ControllerDigitalActionHandle_t(ulong value)
        {
            return new ControllerDigitalActionHandle_t(value);
        }

        public static explicit operator ulong(ControllerDigitalActionHandle_t that)
        {
            return that.m_ControllerDigitalActionHandle;
        }

        public bool Equals(ControllerDigitalActionHandle_t other)
        {
            return m_ControllerDigitalActionHandle == other.m_ControllerDigitalActionHandle;
        }

        public int CompareTo(ControllerDigitalActionHandle_t other)
        {
            return m_ControllerDigitalActionHandle.CompareTo(other.m_ControllerDigitalActionHandle);
        }
    }

    public struct ControllerAnalogActionHandle_t : IEquatable<ControllerAnalogActionHandle_t>, IComparable<ControllerAnalogActionHandle_t>
    {
        public ulong m_ControllerAnalogActionHandle;

        public ControllerAnalogActionHandle_t(ulong value)
        {
            m_ControllerAnalogActionHandle = value;
        }

        public override string ToString()
        {
            return m_ControllerAnalogActionHandle.ToString();
        }

        public override bool Equals(object other)
        {
            return other is ControllerAnalogActionHandle_t && this == (ControllerAnalogActionHandle_t)other;
        }

        public override int GetHashCode()
        {
            return m_ControllerAnalogActionHandle.GetHashCode();
        }

        public static bool operator ==(ControllerAnalogActionHandle_t x, ControllerAnalogActionHandle_t y)
        {
            return x.m_ControllerAnalogActionHandle == y.m_ControllerAnalogActionHandle;
        }

        public static bool operator !=(ControllerAnalogActionHandle_t x, ControllerAnalogActionHandle_t y)
        {
            return !(x == y);
        }

        public static explicit operator ControllerAnalogActionHandle_t(ulong value)
        {
            return new ControllerAnalogActionHandle_t(value);
        }

        public static explicit operator ulong(ControllerAnalogActionHandle_t that)
        {
            return that.m_ControllerAnalogActionHandle;
        }

        public bool Equals(ControllerAnalogActionHandle_t other)
        {
            return m_ControllerAnalogActionHandle == other.m_ControllerAnalogActionHandle;
        }

        public int CompareTo(ControllerAnalogActionHandle_t other)
        {
            return m_ControllerAnalogActionHandle.CompareTo(other.m_ControllerAnalogActionHandle);
        }
    }
}
