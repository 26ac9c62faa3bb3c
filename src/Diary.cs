/*
 * Returns one fixed date string whatever voyage day is passed.
 */
using UnityEngine;

//------------------------------------------------------------------------------
public class Diary : MonoBehaviour
{
	public string GetDate(int a_VoyageDay)
	{
		return ("March 14th, 1876");
	}
}
