/*
 * Marks a puzzle section and links it to a crisis section.
 */
using UnityEngine;

public class ClimaxSection : PuzzleSection
{
	public PuzzleSection m_CrisisSection;
}
