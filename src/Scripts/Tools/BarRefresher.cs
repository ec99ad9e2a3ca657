namespace Assets.Scripts.Tools
{
    /// <summary>
    /// A bar segment that redraws itself from a stat's new value.
    /// </summary>
    public interface BarRefresher
    {
        void Refresh(BarEnum stat, int value);
    }
}
