/*
 * Supplies mission data by number, the mission and campaign ids, and AI and single-game setup.
 */
using static Assets.Logic.LogicBushido.Data.CampaignData;

namespace Assets.Logic.LogicBushido.Interfaces
{
    public interface ICampaign
    {
        Mission GetMission(int missionNum);
        int GetMisionId();
        int GetCampaignID();
        void InitAI();
        void InitSingleGame();
    }
}
