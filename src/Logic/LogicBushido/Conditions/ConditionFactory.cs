/*
 * Maps an ability's AbilityType to the list of conditions that gate it, and builds each condition
 * from the ability's Data. A single switch fills a new list on every call and returns it. Labels
 * that share a case body get identical lists, and some types get two or three conditions in the
 * order they are added. A type with no case of its own falls to the default and gets a
 * TestCondition, so the result always holds at least one entry.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionFactory
    {
        /// <summary>
        /// A new list is created on each call, so a caller can keep or change the returned list
        /// without affecting later calls. Of the ability, only AbilityType is used to choose the
        /// case, and only Data is passed on; every condition stores that Data to look up its own
        /// unit, target and user ids.
        /// </summary>
        public List<Condition> GetCondition(Ability type)
        {
            List<Condition> conditions = new List<Condition>();
            switch (type.AbilityType)
            {
                // BraveInNumbers passes when the owning user has 5 or more units on the map: 4
                // fails and 5 passes.
                case AbilityType.BraveInNumbers:
                    conditions.Add(new ConditionFiveAliesOnMap(type.Data));
                    break;
                case AbilityType.RunOver:
                    conditions.Add(new ConditionTargetIsRounded(type.Data));
                    break;
                // Stacked labels share one body, so MeleePenalty and QuickReply get exactly the
                // same single condition.
                case AbilityType.MeleePenalty:
                case AbilityType.QuickReply:
                    conditions.Add(new ConditionIsUnitMelleAttack(type.Data));
                    break;
                case AbilityType.GrindingWheelBuff:
                    conditions.Add(new ConditionIsUnitAttack(type.Data));
                    break;
                case AbilityType.ShortBow:
                    conditions.Add(new ConditionTargetRangeShortBow(type.Data));
                    break;
                case AbilityType.LongBow:
                    conditions.Add(new ConditionTargetRangeLongBow(type.Data));
                    break;
                // GiveMyTurn is checked by ConditionAllySamuraiNear, which passes when any
                // neighbouring ally has a Tier above 3. ConditionGiveMyTurn applies the same test.
                case AbilityType.GiveMyTurn:
                    conditions.Add(new ConditionAllySamuraiNear(type.Data));
                    break;
                // HeavyArmor is one of several types with more than one condition. Each entry is
                // built from the same Data, so both read the same unit ids.
                case AbilityType.HeavyArmor:
                    conditions.Add(new ConditionIsUnitRangeTarget(type.Data));
                    conditions.Add(new ConditionUnitHaveArmor(type.Data));
                    break;
                case AbilityType.ExponentialAttackBuff:
                    conditions.Add(new ConditionIsUnitAttackAndHaveDice(type.Data));
                    break;
                case AbilityType.AttackFormation:
                    conditions.Add(new ConditionIsSelectedUnitNotRange(type.Data));
                    break;
                // Seven types share the turn check here. The same ConditionIsUnitTurn class also
                // serves a separate group of debuff types further down.
                case AbilityType.PommelHitDebuf:
                case AbilityType.IgnoreControlZone:
                case AbilityType.ConfusionDebuf:
                case AbilityType.AllMove:
                case AbilityType.AllMoveBuff:
                case AbilityType.Winded:
                case AbilityType.CantAttack:
                    conditions.Add(new ConditionIsUnitTurn(type.Data));
                    break;
                case AbilityType.Reckless:
                case AbilityType.LeadsAttack:
                case AbilityType.IndicativeShot:
                    conditions.Add(new ConditionIsKillSomeUnit(type.Data));
                    break;
                // KillOnMove puts the battle-not-finished check first, so that entry passes only
                // while CurrentRoom.BattleIsFinished returns false.
                case AbilityType.KillOnMove:
                    conditions.Add(new ConditionBattleNotFinished(type.Data));
                    conditions.Add(new ConditionIsKillSomeUnit(type.Data));
                    break;
                case AbilityType.RangeBlockPenalty:
                    conditions.Add(new ConditionRangeBlockPenalty(type.Data));
                    break;
                case AbilityType.EasyTarget:
                    conditions.Add(new ConditionIsUnitTargetLowWP(type.Data));
                    break;
                case AbilityType.Dash:
                    conditions.Add(new ConditionIsHaveNoAgilityAndAttack(type.Data));
                    break;
                case AbilityType.SteadyAim:
                case AbilityType.DefensiveStance:
                case AbilityType.ShotDistance:
                case AbilityType.InEye:
                case AbilityType.HereAndNow:
                    conditions.Add(new ConditionNotMoveThisTurn(type.Data));
                    break;
                // BlindLightning combines the no-move check used just above with the two checks
                // used by the shots below. Together with UnderShieldMelee, it is one of the two
                // three-entry lists.
                case AbilityType.BlindLightning:
                    conditions.Add(new ConditionNotMoveThisTurn(type.Data));
                    conditions.Add(new ConditionNoEnemyNear(type.Data));
                    conditions.Add(new ConditionIsUnitRange(type.Data));
                    break;
                case AbilityType.StraightShot:
                case AbilityType.Ricochet:
                case AbilityType.PointBlankShot:
                    conditions.Add(new ConditionNoEnemyNear(type.Data));
                    conditions.Add(new ConditionIsUnitRange(type.Data));
                    break;
                case AbilityType.Surrounded:
                case AbilityType.ComeCloser:
                    conditions.Add(new ConditionSurrounded(type.Data));
                    break;
                case AbilityType.OutNumbered:
                    conditions.Add(new ConditionOutNumbered(type.Data));
                    break;
                case AbilityType.Kasira:
                case AbilityType.FaithfulServant:
                    conditions.Add(new ConditionIsOrderUsedOnMyTurn(type.Data));
                    break;
                case AbilityType.Opportunity:
                    conditions.Add(new ConditionInControlZoneMove(type.Data));
                    break;
                case AbilityType.MoveOrShot:
                case AbilityType.Dreamer:
                    conditions.Add(new ConditionMoveThisTurn(type.Data));
                    break;
                // Arquebus passes when its owner exists, reports IsUnitMove and is the room's
                // selected unit.
                case AbilityType.Arquebus:
                    conditions.Add(new ConditionArquebus(type.Data));
                    break;
                case AbilityType.Cautious:
                    conditions.Add(new ConditionIsUnitTakeDamageThisTurn(type.Data));
                    conditions.Add(new ConditionIsNotAttackOnHisTurn(type.Data));
                    break;
                case AbilityType.LastLunge:
                case AbilityType.KnownWarrior:
                case AbilityType.AvoidDeath:
                case AbilityType.LovedByEveryone:
                case AbilityType.CallToRevenge:
                    conditions.Add(new ConditionIsSomeOneKill(type.Data));
                    break;
                case AbilityType.Marauder:
                    conditions.Add(new ConditionTargetIsInjured(type.Data));
                    break;
                case AbilityType.Thief:
                case AbilityType.MoralMarkBuff:
                    conditions.Add(new ConditionIsInjuredSomeUnit(type.Data));
                    break;
                case AbilityType.Humility:
                    conditions.Add(new ConditionHumility(type.Data));
                    break;
                // FirstBlood passes when the owner is attacker or target and the other side of the
                // exchange reports at least 3 damage taken.
                case AbilityType.FirstBlood:
                    conditions.Add(new ConditionFirstBlood(type.Data));
                    break;
                // CloseOrder uses the Assigaru check: the owner must be in Target state with an
                // Assigaru ally next to it.
                case AbilityType.CloseOrder:
                    conditions.Add(new ConditionAssigaruWall(type.Data));
                    break;
                case AbilityType.SkilledWithJari:
                case AbilityType.FineReaction:
                    conditions.Add(new ConditionMoveIntoControlZone(type.Data));
                    break;
                case AbilityType.SuccessfulSolutionBuff:
                    conditions.Add(new ConditionUsedOrder(type.Data));
                    break;
                // RightChoice needs a live owner in Shoot or Kick state against a live target
                // whose config Tier is at most 2.
                case AbilityType.RightChoice:
                    conditions.Add(new ConditionAbilityRightChoice(type.Data));
                    break;
                // BloodRage passes at a Toughness game stat of 2 or less: 2 passes and 3 fails.
                case AbilityType.BloodRage:
                    conditions.Add(new ConditionHaveLowTwoHP(type.Data));
                    break;
                case AbilityType.BeastTrapHolder:
                    conditions.Add(new ConditionIsUnitOnHex(type.Data));
                    break;
                // These types reuse ConditionIsUnitTurn, the same class as the earlier group,
                // under a case of their own.
                case AbilityType.BondsOfHospitalityDebuff:
                case AbilityType.JugSakeDebuff:
                case AbilityType.SmokeScreenBack:
                case AbilityType.PoisonDebuf:
                    conditions.Add(new ConditionIsUnitTurn(type.Data));
                    break;
                case AbilityType.InspirationBuff:
                    conditions.Add(new ConditionMeleeAttackDealDamage(type.Data));
                    break;
                case AbilityType.PoisonMaster:
                    conditions.Add(new ConditionRangeAttackDealDamage(type.Data));
                    break;
                case AbilityType.MainEnemyDebuff:
                    conditions.Add(new ConditionMainEnemy(type.Data));
                    break;
                // The two Concentration types form a pair. The buff passes while its owner is in
                // Target, Shoot or Kick state, and the debuff passes when the other unit in the
                // exchange holds a ConcentrationBuff ability.
                case AbilityType.ConcentrationBuff:
                    conditions.Add(new ConditionDefenderOrAttacker(type.Data));
                    break;
                case AbilityType.ConcentrationDebuff:
                    conditions.Add(new AnotherUnitConcentration(type.Data));
                    break;
                case AbilityType.Kamikaze:
                    conditions.Add(new ConditionOneTougnessLast(type.Data));
                    break;
                case AbilityType.DuckBuff:
                    conditions.Add(new ConditionNearCover(type.Data));
                    break;
                // Tasudori adds a dice check after the melee check. It needs attack and defence
                // dice with equal ActivePoints and at least one defence result.
                case AbilityType.Tasudori:
                    conditions.Add(new ConditionIsUnitMelleAttack(type.Data));
                    conditions.Add(new ConditionHaveSameDiceResult(type.Data));
                    break;
                case AbilityType.NoRetaliationBuff:
                    conditions.Add(new ConditionUnitIsAttacker(type.Data));
                    break;
                case AbilityType.BiggerTarget:
                case AbilityType.Nimble:
                case AbilityType.ShieldCoverBuff:
                    conditions.Add(new ConditionIsUnitRangeTarget(type.Data));
                    break;
                case AbilityType.PureIntent:
                    conditions.Add(new ConditionPureIntent(type.Data));
                    break;
                case AbilityType.UnderShieldMelee:
                    conditions.Add(new ConditionNoOutNumbered(type.Data));
                    conditions.Add(new ConditionNotSurround(type.Data));
                    conditions.Add(new ConditionIsUnitMeleeTarget(type.Data));
                    break;
                // Cover looks for a neighbouring ally above config Tier 3 without "avoiddamage".
                // CoverBuff looks for the target among the owner's neighbouring allies.
                // CoverDebuff looks for a target one hex away that still has an AvoidDamage value
                // above 0.
                case AbilityType.Cover:
                    conditions.Add(new ConditionCover(type.Data));
                    break;
                case AbilityType.CoverBuff:
                    conditions.Add(new ConditionCoverBuff(type.Data));
                    break;
                case AbilityType.CoverDebuff:
                    conditions.Add(new ConditionCoverDebuff(type.Data));
                    break;
                case AbilityType.BlockBuff:
                    conditions.Add(new ConditionIsDefender(type.Data));
                    break;
                case AbilityType.Rest:
                    conditions.Add(new ConditionRest(type.Data));
                    break;
                case AbilityType.LonelyVictim:
                    conditions.Add(new ConditionOneEnemyNear(type.Data));
                    break;
                case AbilityType.SecretLover:
                    conditions.Add(new ConditionNotHasAvoidDeath(type.Data));
                    conditions.Add(new ConditionIsSomeOneKill(type.Data));
                    break;
                // Every AbilityType with no case of its own lands here and gets a TestCondition,
                // so no type receives an empty list.
                default:
                    conditions.Add(new TestCondition(type.Data));
                    break;
            }
            return conditions;
        }
    }
}
