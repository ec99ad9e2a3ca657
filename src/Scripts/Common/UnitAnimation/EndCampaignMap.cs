/*
 * Ends a single-player campaign map in one synchronous step. It removes the "SinglePlayerRoom"
 * field from the service database, calls DestroySkyNet on the campaign controller, sends a give-up
 * action, flags the next round show and reactivates the window root. IsComplete reports done at
 * once.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Controllers;
using UnityEngine;
using DG.Tweening;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers.UI;
using Assets.Logic.LogicBushido.Action;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class EndCampaignMap : IAnimation
    {
        public EndCampaignMap()
        {
          
        }

        public void Play(AnimationViewController controller)
        {         
            Debug.Log("EndCampaignMap");
            Service.Instance.DataBase.RemoveField("SinglePlayerRoom");
            (GameState.Instance.CampainController as Single.ClientCampaignController).DestroySkyNet();
            GameController.ExecuteAction(ActionType.GiveUpAction, new StringParams());
            GameState.Instance.StartNewRoundShow = true;

            WindowController.I.gameObject.SetActive(true);
        }

        public bool IsComplete()
        {
           return true;
        }

        
    }
}
