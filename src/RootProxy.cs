/*
 * Holds a single reference to a designated root Transform.
 */
using UnityEngine;

public class RootProxy : MonoBehaviour
{
  public Transform m_RootTransform;
}
