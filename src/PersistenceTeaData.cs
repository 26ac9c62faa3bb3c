using System;

/// <summary>
/// Which stages of the tea are shown; a new game starts at making it.
/// </summary>
[Serializable]
public class PersistenceTeaData
{
	public bool Make = true;
	public bool Place = false;
	public bool Talk = false;
	public bool Table = false;
}
