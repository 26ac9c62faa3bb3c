/// <summary>
/// Serializable pair: a configuration id and its key codes held in one string.
/// </summary>
[System.Serializable]
public struct DefaultKey
{
	public string ConfigurationId;
	public string KeyCodes;
}
