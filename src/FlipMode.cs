/// <summary>
/// Two-value direction choice, with right-to-left as 0 and left-to-right as 1.
/// </summary>
public enum FlipMode
{
    RightToLeft = 0,
    LeftToRight = 1,
}
