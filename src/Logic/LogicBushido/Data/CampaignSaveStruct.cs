/*
 * Campaign progress to save: difficulty, the player's start data, whether the mission was started,
 * dead units and coin count.
 */
namespace Assets.Logic.LogicBushido.Data
{
    using Assets.Logic.LogicBushido.Data.Units;
    using System.Collections.Generic;

    public class CampaignSaveStruct
    {
        public Dificulty Dificulty;
        public CampaignData.PlayerStartData PlayerData;
        public bool MissionWasStarted;
        public List<UnitDynamicData> DeadUnits;
        public int Coins;
    }
}
