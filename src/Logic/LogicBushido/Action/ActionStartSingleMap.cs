using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// Starts a mission of the selected campaign against the computer; the data is the bare
    /// mission number (its index in the campaign). It switches the game to single player, lets
    /// the campaign controller set up its services and the computer's side, builds (or resumes)
    /// the room, seeds the dice and loads the battle scene.
    /// </summary>
    public class ActionStartSingleMap : BushidoAction
    {
        private int _missionNum;

        public ActionStartSingleMap(ActionType type, object data) : base(type, data)
        {
            _missionNum = Utils.DeSerialize<int>(_data);
        }

        public override void Do()
        {
            var campaign = GameState.Instance.CampainController;

            GameState.Instance.IsSinglePlayer = true;
            campaign.InitSingleGame();
            // The computer's side may install its own GameInfo, which holds the room and the
            // random source, so both are set after it.
            campaign.InitAI();

            GameState.Instance.CurrentRoom = SinglePlayerRoom.CreateRoom(campaign.GetCampaignID(), _missionNum);
            // Only this client rolls, so any seed will do.
            GameState.Instance.Random = new RandomManager(new BushidoRandom().Next(900000));

            GameState.Instance.ViewUpdater.LoadSceneAsync("Game");
        }
    }
}
