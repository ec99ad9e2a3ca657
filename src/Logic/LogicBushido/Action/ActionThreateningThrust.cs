/*
 * Threatens the enemies in the attack sector instead of rolling normal damage: both dice are built
 * with 0, and KickUnit is replaced by one ability animation followed by a loop over the sector
 * enemies. Each enemy is pushed to its mirror cell relative to the attacker when that cell is
 * fully passable, and otherwise takes _damage through a separate JustDamage action.
 */
namespace Assets.Logic.LogicBushido.Action
{
    using Assets.Logic.LogicBushido.Core;
    using Assets.Logic.LogicBushido.Data;
    using Assets.Logic.LogicBushido.Data.Units;
    using Assets.Logic.LogicBushido.Map;
    using Assets.Logic.LogicBushido.Views;

    public class ActionThreateningThrust : ActionKickUnit
	{
		
		/// <summary>
		/// Damage for enemies that cannot be pushed; it is also passed to AnimateKick, which
		/// ignores it.
		/// </summary>
		private int _damage = 1;
		
		public ActionThreateningThrust(ActionType type, object data) : base(type, data)
		{
		}
		
		/// <summary>
		/// This only queues the animation and applies no damage.
		/// </summary>
		protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
		{
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.SuccessKickAbility, new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), AttackType.Abx, null, null);
		}
		
		protected override void KickUnit(Unit attackUnit, Unit defUnit)
        {
            AnimateKick(attackUnit, defUnit, _damage);

            // Read once before the loop, so every mirror cell is computed from the attacker's
            // starting position.
            CellData attackerCell = GameState.Instance.DynamycMap.GetUnitCell(attackUnit.UniqId);

            var unitsInSector = GameState.Instance.DynamycMap.GetEnemyUnitsInAttackSector(attackUnit, defUnit);
            foreach(var unitInSector in unitsInSector)
            {
                var enemyCell = GameState.Instance.DynamycMap.GetUnitCell(unitInSector.UniqId);
                var enemyToMirorCell = enemyCell.GetMirrorCell(attackerCell);
                // A blocked retreat turns into damage instead, and the JustDamage payload carries
                // only the defender id and param1, with no attacker id.
                if (GameState.Instance.DynamycMap.IsFullPassability(enemyToMirorCell) == true)
                {
                    MakeMoveByAbility(unitInSector, enemyToMirorCell.Hex);
                }
                else
                {
                    var unitParams = new KickActionParams
                    {
                        defenderUnitUniqId = unitInSector.UniqId,
                        param1 = _damage,
                    };
                    GameController.ExecuteAction(ActionType.JustDamage, unitParams, null);
                }
            }
        }
		
		protected override Dice GetDefenderUnitDice(Unit unit)
		{
			return new Dice(0, unit);
		}
		
		protected override Dice GetAttackUnitDice(Unit unit)
		{
			return new Dice(0, unit);
		}
	}
}
