// Stand-in for the Steam client and Steamworks.NET binding (Steamworks): the pre-SteamInput SteamController API with no controllers connected. No Steam connection.
namespace Steamworks
{
    /// <summary>
    /// Steam controller input. No controller is ever connected and no action manifest is known,
    /// so every action name answers the invalid handle 0 and all input reads as released.
    /// </summary>
    public static class SteamController
    {
        public static bool Init()
        {
            return true;
        }

        public static bool Shutdown()
        {
            return true;
        }

        /// <summary>Fills nothing and returns 0: no controllers are connected.</summary>
        public static int GetConnectedControllers(ControllerHandle_t[] handlesOut)
        {
            return 0;
        }

        public static ControllerActionSetHandle_t GetActionSetHandle(string pszActionSetName)
        {
            return (ControllerActionSetHandle_t)0ul;
        }

        public static ControllerDigitalActionHandle_t GetDigitalActionHandle(string pszActionName)
        {
            return (ControllerDigitalActionHandle_t)0ul;
        }

        public static ControllerAnalogActionHandle_t GetAnalogActionHandle(string pszActionName)
        {
            return (ControllerAnalogActionHandle_t)0ul;
        }

        public static ControllerDigitalActionData_t GetDigitalActionData(ControllerHandle_t controllerHandle, ControllerDigitalActionHandle_t digitalActionHandle)
        {
            return new ControllerDigitalActionData_t();
        }

        public static ControllerAnalogActionData_t GetAnalogActionData(ControllerHandle_t controllerHandle, ControllerAnalogActionHandle_t analogActionHandle)
        {
            return new ControllerAnalogActionData_t();
        }

        /// <summary>Fills nothing and returns 0: the action is bound to no origin.</summary>
        public static int GetDigitalActionOrigins(ControllerHandle_t controllerHandle, ControllerActionSetHandle_t actionSetHandle, ControllerDigitalActionHandle_t digitalActionHandle, EControllerActionOrigin[] originsOut)
        {
            return 0;
        }

        /// <summary>Fills nothing and returns 0: the action is bound to no origin.</summary>
        public static int GetAnalogActionOrigins(ControllerHandle_t controllerHandle, ControllerActionSetHandle_t actionSetHandle, ControllerAnalogActionHandle_t analogActionHandle, EControllerActionOrigin[] originsOut)
        {
            return 0;
        }

        /// <summary>A readable name of the origin, e.g. "A" or "Left Bumper".</summary>
        public static string GetStringForActionOrigin(EControllerActionOrigin eOrigin)
        {
            const string prefix = "k_EControllerActionOrigin_";
            string name = eOrigin.ToString();
            if (name.StartsWith(prefix))
            {
                name = name.Substring(prefix.Length);
            }

            System.Text.StringBuilder text = new System.Text.StringBuilder();
            for (int i = 0; i < name.Length; ++i)
            {
                char c = name[i];
                if (c == '_')
                {
                    text.Append(' ');
                    continue;
                }

                if (i > 0 && char.IsUpper(c) && char.IsLower(name[i - 1]))
                {
                    text.Append(' ');
                }

                text.Append(c);
            }

            return text.ToString();
        }
    }

    /// <summary>State of a digital (button) action; 1 is pressed.</summary>
    public struct ControllerDigitalActionData_t
    {
        public byte bState;
        public byte bActive;
    }

    /// <summary>State of an analogue action.</summary>
    public struct ControllerAnalogActionData_t
    {
        public float x;
        public float y;
        public byte bActive;
    }

    /// <summary>A physical input a controller action can be bound to.</summary>
    public enum EControllerActionOrigin
    {
        k_EControllerActionOrigin_None,
        k_EControllerActionOrigin_A,
        k_EControllerActionOrigin_B,
        k_EControllerActionOrigin_X,
        k_EControllerActionOrigin_Y,
        k_EControllerActionOrigin_LeftBumper,
        k_EControllerActionOrigin_RightBumper,
        k_EControllerActionOrigin_LeftGrip,
        k_EControllerActionOrigin_RightGrip,
        k_EControllerActionOrigin_Start,
        k_EControllerActionOrigin_Back,
        k_EControllerActionOrigin_LeftPad_Touch,
        k_EControllerActionOrigin_LeftPad_Swipe,
        k_EControllerActionOrigin_LeftPad_Click,
        k_EControllerActionOrigin_RightPad_Touch,
        k_EControllerActionOrigin_RightPad_Swipe,
        k_EControllerActionOrigin_RightPad_Click,
        k_EControllerActionOrigin_LeftTrigger_Pull,
        k_EControllerActionOrigin_LeftTrigger_Click,
        k_EControllerActionOrigin_RightTrigger_Pull,
        k_EControllerActionOrigin_RightTrigger_Click,
        k_EControllerActionOrigin_LeftStick_Move,
        k_EControllerActionOrigin_LeftStick_Click,
    }
}
