/*
 * Directional move of range 2 between caster and target: a ParryKick animation is queued before
 * the move, and the ShotDistance action runs after it.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityShotDistance
		: AbilityMoveUnitOnDirection
	{
		/// <summary>
		/// -1 means not yet computed; the first read of Direction caches the result.
		/// </summary>
		private int dir = -1;
		public AbilityShotDistance( )
		{

		}

		protected override int RangeForMove {get{return 2;}}

		protected override int Direction
		{
			get
			{
				if(dir == -1)
				{
					var enemyPos = GameState.Instance.DynamycMap.GetUnitCell(Data.TargetUnitUniqId);
					var myPos = GameState.Instance.DynamycMap.GetUnitCell(Data.UnitUniqId);
					// The direction runs from the target's hex toward the mirror cell that the
					// target's cell gives for the caster's cell.
					var hex = enemyPos.GetMirrorCell(myPos).Hex;
					dir = Utils.GetNewDirection(GameState.Instance.DynamycMap.GetUnitHex(Data.TargetUnitUniqId),hex);
				}
				return dir;
			}
		}
		/// <summary>
		/// Ignores the unit passed in; every caller gets the same cached direction.
		/// </summary>
		public override int GetDirection(Unit unit)
		{
			return Direction;
		}

		protected override void AfterMoveDo()
		{
			GameController.ExecuteAction(ActionType.ShotDistance, new KickActionParams { attackerUnitUniqId = Data.UnitUniqId, defenderUnitUniqId = Data.TargetUnitUniqId });
		}

		protected override void BeforeMoveDo()
		{
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ParryKick, new Pair<string, string>(Data.UnitUniqId,Data.TargetUnitUniqId));
		}
	}
}
