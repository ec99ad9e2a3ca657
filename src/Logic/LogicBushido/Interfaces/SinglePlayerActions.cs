/*
 * Runs a campaign ActionData and resumes a paused game.
 */
using static Assets.Logic.LogicBushido.Data.CampaignData;

namespace Assets.Logic.LogicBushido.Interfaces
{
    public interface SinglePlayerActions
    {
        void DoAction(ActionData Data);
        void UnPauseGame();
    }
}
