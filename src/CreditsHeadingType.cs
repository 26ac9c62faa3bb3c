/// <summary>
/// Credit entry kinds with explicit values; 4 is unused, so Image is 5.
/// </summary>
public enum CreditsHeadingType
{
  None = 0,
  Title = 1,
  Text = 2,
  Details = 3,
  Image = 5
}
