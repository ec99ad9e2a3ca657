/*
 * Hit-and-return ability. The unit first gets IgnoreControlZone, then walks toward the target
 * along a found path. It attacks without losing Agility and, if it survives, walks back along the
 * reverse path and queues an EndRoundNo animation.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityLoockout : AbilityInstant
    {
        protected override void InstantDo()
        {
            var currentUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            var tUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
            // IgnoreControlZone is attached and effects rechecked before the two FindPath calls,
            // which both run after this setup.
            currentUnit.InitAndApplyAbility(AbilityType.IgnoreControlZone);
            currentUnit.CheckAbilityesEffects();
            var currentHex = GameState.Instance.DynamycMap.GetUnitHex(currentUnit.UniqId);
            var tHex = GameState.Instance.DynamycMap.GetUnitHex(tUnit.UniqId);
            // Both paths are searched once, there and back, each limited by the unit's current
            // Agility. The return path is found now, before the unit moves, from the target's hex
            // to the starting hex.
            var track = GameState.Instance.CurrentRoom.FindPath(currentHex, tHex, currentUnit.GetGameStat("Agility"));
            var revertTrack = GameState.Instance.CurrentRoom.FindPath(tHex, currentHex, currentUnit.GetGameStat("Agility"));

            // Removes the last entry of the outward track and the first of the return track. For a
            // track A,B,T and return T,B,A, this leaves A,B and B,A. The return track is trimmed
            // only when the outward one is non-empty.
            if (track.Track.Count > 0)
            {
                track.Track.RemoveAt(track.Track.Count - 1);
                revertTrack.Track.RemoveAt(0);
            }

            var moveParamsFirst = new MoveActionParams
                       {
                           OwnerId = currentUnit.OwnerId,
                           UnitUniqId = Data.UnitUniqId,
                           Path = track
                       };
            GameController.ExecuteAction(ActionType.MoveByAbilityPath, moveParamsFirst);

            var kickParam = new ActionKickUnit.KickActionParams
                                {
                                    attackerUnitUniqId = Data.UnitUniqId,
                                    defenderUnitUniqId = Data.TargetUnitUniqId
                                };
            
            // KickUnitWithoutDropAgility is used here instead of a plain kick.
            GameController.ExecuteAction(ActionType.KickUnitWithoutDropAgility, kickParam);
            
            // The return walk and the end-of-round animation happen only if the unit survived the
            // kick.
            if (currentUnit.IsLive)
            {
                var moveParamsSecond = new MoveActionParams
                        {
                            OwnerId = currentUnit.OwnerId,
                            UnitUniqId = Data.UnitUniqId,
                            Path = revertTrack
                        };
                GameController.ExecuteAction(ActionType.MoveByAbilityPath, moveParamsSecond);
                GameState.Instance.ViewUpdater.AddAnimation(Views.AnimationType.EndRoundNo, Data.UnitUniqId);
            }
        }
    }
}
