namespace Assets.Scripts.Controllers.UI.UIInterfaces
{
    /// <summary>
    /// The lobby's unit list, whichever layout PlatformSelector picked.
    /// </summary>
    public interface IUnitListController
    {
        void Hide();
        void ListToUnit(string uniqId);
        void PlayApplyAudio();
        void ReInitUnits();
        void UpdateUnits();
        void UpdateUnitsList();
        void UpgradeCard(string uniqId);
    }
}
