namespace Assets.Scripts.Controllers.UI.UIInterfaces
{
    /// <summary>
    /// The lobby's card list, whichever layout PlatformSelector picked.
    /// </summary>
    public interface ILobbyCardController
    {
        bool CardSlotActive { get; set; }
        void AddCardToGrid(string cardId);
        void ClearList();
        string GetCardIdInPack(string cardCode);
        void Hide();
        void InitCardsList();
        void PlayApplyAudio();
        void RemoveCardFromGrid(string cardId);
        void UpdateList();
    }
}
