/*
 * Moves a campaign unit, looked up by its unique id, to a target hex. It finds a path from the
 * unit's current hex and executes a MoveByAbilityPath action through GameController. The step does
 * not wait on that move and reports complete immediately.
 */
using Assets.Logic.LogicBushido;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationMoveUnitCampaign : IAnimation
    {
        string uniqId;
        Hex hex;
        public AnimationMoveUnitCampaign(string uniqId, Hex hex)
        {
            this.hex = hex;            
            this.uniqId = uniqId;
        }
        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            Unit u = GameState.Instance.DynamycMap.GetUnitByUniqId(uniqId);
        
            // If the unit is missing from the dynamic map, Play does nothing and the step still
            // completes.
            if (u != null)
            {
                PathTrack path = GameState.Instance.CurrentRoom.FindPath ( GameState.Instance.DynamycMap.GetUnitHex(u), hex, 200);
                // No card is involved in this move, so UseCardParams is left null.
                GameController.ExecuteAction(ActionType.MoveByAbilityPath, new MoveActionParams()
                {
                    OwnerId = u.OwnerId,
                    Path = path,
                    UnitUniqId = uniqId,
                    UseCardParams = null,
                });        
            }
        }

        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
