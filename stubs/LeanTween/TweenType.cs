// Small working replacement of the tween library (LeanTween fork, global namespace): the easing types.
/// <summary>
/// Easing curves. The numbers are those of the stock library's easing enum, so numeric values
/// saved with the game keep their meaning.
/// </summary>
public enum TweenType
{
    linear = 1,
    easeOutQuad = 2,
    easeInOutQuad = 4,
}
