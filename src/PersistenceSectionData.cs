using System;

/// <summary>
/// A puzzle section's saved state, found by the section's GameObject name.
/// </summary>
[Serializable]
public class PersistenceSectionData
{
	public string Section = string.Empty;
	public bool Weakened = false;
	public bool Fixed = false;
	public int Attempts = 0;
	/// <summary>
	/// Whether failing this section counts against the fail achievements.
	/// </summary>
	public bool CountFail = false;

	public PersistenceSectionData()
	{
	}

	public PersistenceSectionData(string a_Section)
	{
		Section = a_Section;
	}
}
