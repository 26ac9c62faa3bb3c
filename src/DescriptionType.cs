/// <summary>
/// Six description categories, with NONE as the zero default.
/// </summary>
public enum DescriptionType
{
	NONE,
	TEMP,
	SUGAR,
	TEA,
	MILK,
	DRINK
}
