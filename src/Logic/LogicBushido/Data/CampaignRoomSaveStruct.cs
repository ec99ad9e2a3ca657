/*
 * Saves a single-player room together with the campaign and mission ids it belongs to.
 */
namespace Assets.Logic.LogicBushido.Data
{
    using Assets.Logic.LogicBushido.Data.Rooms;

    public class CampaignRoomSaveStruct
    {
        public int CampaignId;
        public int MissionId;
        public SinglePlayerRoom Room;
    }
}
