using UnityEngine;

/// <summary>
/// To prevent making Update() expensive, Input is aggregated and processed once per frame in Playthrough. This class is the
/// interface for all controller operations, to allow for emulating a player's input disposition.
/// </summary>
public class InputProxy {
    ///	<summary>
    /// Determine if a specified key is being pressed.
    ///	</summary>
    /// <param name="a_KeyCode">Keyboard key to look for specifically.</param>
    public static bool GetKey(KeyCode a_KeyCode) {
        // While a Playthrough exists it answers every query, so live hardware input is ignored;
        // otherwise Unity's Input is read directly.
        if (DeepSingleton<Playthrough>.Instantiated) {
            return DeepSingleton<Playthrough>.Instance.GetKey(a_KeyCode);
        }
        return Input.GetKey(a_KeyCode);
    }

    ///	<summary>
    /// Determine if a specified key is no longer being pressed.
    ///	</summary>
    /// <param name="a_KeyCode">Keyboard key to see if the player has lifted their finger from.</param>
    public static bool GetKeyUp(KeyCode a_KeyCode) {
        if (DeepSingleton<Playthrough>.Instantiated) {
            return DeepSingleton<Playthrough>.Instance.GetKeyUp(a_KeyCode);
        }
        return Input.GetKeyUp(a_KeyCode);
    }

    ///	<summary>
    /// Determine if a key has just been pressed.
    ///	</summary>
    public static bool GetKeyDown(KeyCode a_KeyCode) {
        if (DeepSingleton<Playthrough>.Instantiated) {
            return DeepSingleton<Playthrough>.Instance.GetKeyDown(a_KeyCode);
        }
        return Input.GetKeyDown(a_KeyCode);
    }

    ///	<summary>
    /// Undampened axis information, useful for digitial inputs.
    ///	</summary>
    ///	<param name="a_Axis">Controller axis to retrieve value from.</param>
    public static float GetAxisRaw(string a_Axis) {
        // Axis values pass through unchanged, with no smoothing applied.
        if (DeepSingleton<Playthrough>.Instantiated) {
            return DeepSingleton<Playthrough>.Instance.GetAxisRaw(a_Axis);
        }
        return Input.GetAxisRaw(a_Axis);
    }
}
