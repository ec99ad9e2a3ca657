/*
 * Moves one unit to a chosen hex outside normal movement. Do reads the unit id and hex from the
 * payload, looks the unit up on the dynamic map, and passes both to the inherited
 * MakeMoveByAbility.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Action
{
	public class ActionMoveByAbility : BushidoAction
	{
		public ActionMoveByAbility(ActionType type, object data)
			: base(type, data)
		{
		}

		public override void Do()
		{
			MoveByAbilityParams par = Utils.DeSerialize<MoveByAbilityParams>(_data);
			MakeMoveByAbility(GameState.Instance.DynamycMap.GetUnitByUniqId(par.UnitUniqId), par.Hex);
		}
	}

	/// <summary>
	/// Payload for a single forced move; ActionMultiMoveByAbility reuses it as the element type of
	/// its list.
	/// </summary>
	public class MoveByAbilityParams
	{
		public Hex Hex;
		public string UnitUniqId;
	}
}
