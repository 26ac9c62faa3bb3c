/*
 * Builds a micro test scene in Awake. It creates the view setup and interface, then gives each
 * character prefab copy a MicroBehaviour linked to the scene's Micro. When that Micro finishes,
 * the camera constraint set at startup is lifted.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestMicro : MonoBehaviour
{
	public Interface m_InterfacePrefab = null;
	public ViewManager m_ViewSetupPrefab = null;
	public List<Character> m_CharacterPrefabs = new List<Character>();
	public CoopType m_TestCoopType = CoopType.Multiplayer;
	
	void Awake() 
	{
		GameObject.Instantiate(m_ViewSetupPrefab);
		MonoSingleton<CameraController>.Instance.IsConstrained = true;

		GameObject.Instantiate(m_InterfacePrefab);

		foreach(Character c in m_CharacterPrefabs)
		{
			var mc = GameObject.Instantiate<Character>(c);
			mc.transform.parent = transform;
			// Each copy is parented here and parked far to the left at x -1000.
			mc.transform.position = Vector3.left * 1000f;
			MicroBehaviour mb = mc.AddBehaviour<MicroBehaviour>();
			mb.Micro = GameObject.FindObjectOfType<Micro>();
			// The handler is added once per character, so two prefabs finding the same Micro make
			// OnFinished run twice.
			mb.Micro.OnFinished += OnFinished;
			mc.m_Pointer.UpdateLayer(PointerLayer.Unknown);
		}

		DeepSingleton<GameState>.Instance.CoopType = m_TestCoopType;
	}

	void OnFinished(UsedState a_EndState)
	{
		Debug.Log("TestMicro : OnFinished with " + a_EndState);
		MonoSingleton<CameraController>.Instance.IsConstrained = false;
	}
}
