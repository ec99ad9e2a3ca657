/*
 * Progress in one campaign: the missions passed, the rewards, and quest update info.
 */
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data.GetterData
{
    public class GetterCampaignProgressData
    {
        public int CampaignId;
        public List<int> PassedMissions;
        public GetterCampaignRewardData Rewards;
        public QuestUpdateInfo QuestData;
    }
}
