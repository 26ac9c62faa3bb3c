/*
 * Tags an object as a resource of a given Type, with speech for the required and elsewhere cases
 * and settings for animation and persistence. Matching treats Any as a wildcard on either side.
 * For example, MatchTypes(Any, Key) and MatchTypes(Food, Any) are true, while MatchTypes(Food,
 * Key) is false.
 */
using UnityEngine;

public class Resource : MonoBehaviour {
    /// <summary>
    /// Values are explicit and grouped in blocks of ten. Unity stores serialized enum fields as
    /// numbers, so changing a value would remap existing assignments.
    /// </summary>
    public enum Type
    {
		Invalid = 0,				//0
		Any = 1,					//1
		None = 2,					//2
		
		Sleep = 10,					//10
		Entertainment = 11,			//11
		Food = 12,					//12

		Crowbar = 20,				//20
		Sword = 21,					//21
		Key = 22,					//22
		Rope = 23,					//23
		Tool = 24,					//24
		Bait = 25,					//25
		Laundry = 26,				//26
		Screw = 27,					//27
		Rocks = 28,					//28
		Umbrella = 29,				//29
		FishingRod = 30,			//30
		Spray = 31,					//31
		EmptyNet = 32,				//32
		FullNet = 33,				//33
		PicnicRug = 34,				//34
		Teapot = 35,				//35
		PicnicTea = 36,				//36

        Phlegm = 40,                //40
		Spring = 41,				//41
		Rock = 42,					//42
		Shoe = 43,					//43
    }
    
    /// <summary>
    /// Invalid matches only Invalid or Any.
    /// </summary>
    public Type m_Type = Type.Invalid;
    public SpeechProperties m_RequireSpeech;
    public SpeechProperties m_ElsewhereSpeech;
	public int m_AnimItemFactor = 0;
	public bool m_Persists = false;

    [HideInInspector]
    public bool m_IsDestroyed = false;

    public bool m_IsPrefab = true;
    [Range(0f, 1f)]
    public float m_AnimBlendWeight = 1;

    public string m_BehaviourName = string.Empty;

    public static bool MatchTypes(Type a_Type1, Type a_Type2) {
        return a_Type1 == a_Type2 || a_Type1 == Type.Any || a_Type2 == Type.Any;
    }

    public bool MatchesType(Type a_Type) {
        return MatchTypes(a_Type, m_Type);
    }

	void Update () {
	
	}
}
