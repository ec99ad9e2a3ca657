namespace Assets.Scripts.Controllers.UI.UIInterfaces
{
    /// <summary>
    /// A view that refreshes itself from the current player data.
    /// </summary>
    public interface IUpdateInfo
    {
        void UpdateInfo();
    }
}
