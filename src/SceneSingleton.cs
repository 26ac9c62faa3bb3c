using UnityEngine;

/// <summary>
/// A single object that belongs to one scene (the interface, the micro loader): found in the scene
/// when first asked, never created, and gone with its scene, as a MonoSingleton is.
/// </summary>
public class SceneSingleton<T> : MonoSingleton<T> where T : MonoBehaviour
{
}
