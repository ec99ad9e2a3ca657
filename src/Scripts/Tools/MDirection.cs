namespace Assets.Scripts.Tools
{
    /// <summary>
    /// Direction argument of Helper.MoveYOnSize, which moves down for 1.
    /// </summary>
    public enum MDirection
    {
        Up = -1,
        Down = 1
    }
}
