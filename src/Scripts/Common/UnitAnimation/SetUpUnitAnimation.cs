/*
 * Plays the battle opening. The left side's kamon is shown and its units placed, then the camera
 * crosses to the right side for its kamon and units, and the interface returns. Each stage is
 * chained through Waiter delays and controller callbacks, so Play returns at once and _timer turns
 * true only at the end of the chain.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class SetUpUnitAnimation : IAnimation
    {
        private bool _timer;

        public SetUpUnitAnimation()
        {
        }

        public void Play(AnimationViewController controller)
        {
            // Reset so that a repeated Play waits for its own chain.
            _timer = false;

            PauseUIHelper.I.HideInterface(.2f);
            AnimationViewController.I.gameObject.SetActive(true);
            Dictionary<string, List<string>> unitList = GameState.Instance.CurrentRoom.GetUnitsList();
            Dictionary<string, InGamePlayerData> playerDatas = GameState.Instance.CurrentRoom.GetPlayerDatas;

            // First() throws if no player has Side.Left or that player's unit list is empty, and
            // the indexer throws if the player has no entry in unitList.
            var id = unitList[playerDatas.First(x => x.Value.Side == Side.Left).Key].First();
            // Index 1 is the second default left position, so that list needs at least two
            // entries.
            controller.MoveCameraToHex(GameState.Instance.Map.DefaultLeftPositions[1], false, true);
            Waiter.Instance.Wait(1f, () =>
            {
                WindowManager.Instance.Load(WindowManager.WindowName.OpenBattle, null);
                VersusController.Instance.Init(playerDatas);
                VersusController.Instance.ShowLeftKamon(() =>
                {
                  
                    var count = AnimationViewController.I.SetupUnits(playerDatas.First(x => x.Value.Side == Side.Left).Key);                  
                    // The delay grows with the unit count: 0.9 + (count − 1) × 0.2 + 0.4, so 1
                    // unit waits 1.3 and 5 units wait 2.1.
                    Waiter.Instance.Wait((float)(0.9f + ((count - 1f) * (1f / 5) + 0.4f)), () =>
                    {
                        id = unitList[playerDatas.First(x => x.Value.Side == Side.Right).Key].First();
                        controller.MoveCameraToHex(GameState.Instance.Map.DefaultRightPositions[1], false, true);
                        VersusController.Instance.ShowVersus(true);
                        Waiter.Instance.Wait(1f, () =>
                        {
                            VersusController.Instance.ShowRightKamon(() =>
                            {
                                count = AnimationViewController.I.SetupUnits(playerDatas.First(x => x.Value.Side == Side.Right).Key);
                                Waiter.Instance.Wait((float)(0.9f + ((count - 1f) * (1f / 5) + 0.4f)), () =>
                                {
                                    PauseUIHelper.I.ShowInterface(1f);
                                    VersusController.Instance.ShowVersus(false);
                                    // Last step of the chain; until here IsComplete stays false.
                                    _timer = true;
                                });
                            });
                        });
                    });
                });
            });
        }

        public bool IsComplete()
        {

            return _timer;
        }
    }
}
