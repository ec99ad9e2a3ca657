/*
 * A kick preceded by a dash. The attacker moves along a path toward the defender, allowed Agility
 * + 3 steps, and stops one hex short. It then kicks through the base logic and, if still alive,
 * returns to the hex it started from.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Action
{
	public class ActionPreemptiveStrike : ActionKickUnit
	{
		private int _maxDistance = 3;

		public ActionPreemptiveStrike(ActionType type, object data) : base(type, data)
		{
		}

		protected override void KickUnit(Unit attackUnit, Unit defUnit)
		{
			Hex defHex = GameState.Instance.DynamycMap.GetUnitHex(defUnit.UniqId);
			Hex attackHex = GameState.Instance.DynamycMap.GetUnitHex(attackUnit.UniqId);

			// Example: Agility 2 gives a search limit of 5. The path runs from the attacker's hex
			// to the defender's hex.
			PathTrack frontMoves = GameState.Instance.CurrentRoom.FindPath(attackHex, defHex, attackUnit.GetGameStat("Agility") + _maxDistance);
			// Dropping the last entry removes the defender's own hex, so the attacker stops beside
			// it. A one-entry track is kept whole. FindPath must return at least one hex for the
			// index below.
			if (frontMoves.Track.Count > 1)
				frontMoves.Track.RemoveAt(frontMoves.Track.Count - 1);

			MakeMoveByAbility(attackUnit, frontMoves.Track[frontMoves.Track.Count - 1].Hex);


			// attackHex is kept from before the dash, so the return move restores the original
			// position.
			base.KickUnit(attackUnit, defUnit);
			if (attackUnit.IsLive)
			{
				MakeMoveByAbility(attackUnit, attackHex);
			}
		}
	}
}
