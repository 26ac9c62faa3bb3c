using UnityEngine;

/// <summary>
/// Camera setup of one level scene, applied by GameStateStart when the scene starts.
/// </summary>
public class LevelProperties : MonoBehaviour
{
	[Tooltip("World rectangle the camera is kept inside when constrained.")]
	public Rect m_Constraints = new Rect(-10f, -10f, 20f, 20f);
	public bool m_ConstrainCamera = true;
	[Tooltip("Offset from the characters that the camera aims at.")]
	public Vector2 m_CharacterTargetOffset = Vector2.zero;

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(m_Constraints.center, m_Constraints.size);
	}
}
