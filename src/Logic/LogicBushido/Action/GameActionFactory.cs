/*
 * Maps each ActionType to a new action object and attaches its service parameters. GetAction calls
 * the private CreateAction switch, which passes the raw payload straight to the chosen
 * constructor. Some actions parse it there, such as ActionUnitDie, CreateRoomAction and
 * SeedRandomAction, while ActionUseCard parses it only in Do. Unmapped types yield null. Actions
 * raised from inside other actions, such as UnitKick, DumbKick, JustDamage and UnitDie, come back
 * through this same switch.
 */
namespace Assets.Logic.LogicBushido.Action
{
    public class GameActionFactory : ActionFactory
    {
        /// <summary>
        /// A new instance is built on every call, so per-action state such as FlyTextParam, the
        /// cached map and parsed payloads is not shared between executions.
        /// </summary>
        private BushidoAction CreateAction(ActionType type, object data)
        {
            // Adding an ActionType needs a case here; without one the type silently produces null.
            switch (type)
            {
                case ActionType.StartNewRound:
                    return new ActionStartNewRound(type, data);

                case ActionType.UnitMove:
                    return new ActionMoveUnit(type, data);

                // CreateRoomAction sends InitRoom once the room exists, and that action comes back
                // here as ActionInitRoom.
                case ActionType.CreateRoom:
                    return new CreateRoomAction(type, data);

                // SeedRandom replaces GameState.Instance.Random, so only draws made after it runs
                // use the new seed.
                case ActionType.SeedRandom:
                    return new SeedRandomAction(type, data);

                case ActionType.InitRoom:
                    return new ActionInitRoom(type, data);

                // ActionRageSwingPushAndFollow issues a UnitKick with param1 2 and AttackType.Abx
                // as its follow-up strike.
                case ActionType.UnitKick:
                    return new ActionKickUnit(type, data);

                // BushidoAction.UnitDie raises this type with a StringParams payload that carries
                // the unit id.
                case ActionType.UnitDie:
                    return new ActionUnitDie(type, data);

                // UnitShoot, UnitKick and DumbKick are the only types whose target
                // BushidoAction.TryParseTarget reads from KickActionParams.
                case ActionType.UnitShoot:
                    return new ActionShootUnit(type, data);

                case ActionType.SwoopAbility:
                    return new ActionSwoop(type, data);

                // UseCard payloads are parsed only when Do runs.
                case ActionType.UseCard:
                    return new ActionUseCard(type, data);

                case ActionType.HiddenDaggerAbility:
                    return new ActionAbilityHiddenDagger(type, data);

                case ActionType.SuddenThrust:
                    return new ActionSuddenThrust(type, data);

                case ActionType.SteadyAim:
                    return new ActionSteadyAim(type, data);

                case ActionType.BatteringRam:
                    return new ActionBatteringRam(type, data);

                case ActionType.Capture:
                    return new ActionCapture(type, data);

                case ActionType.PommelHit:
                    return new ActionPommelHit(type, data);

                // GiveUpAction, IWantSurrender and Surrender are separate types, each with its own
                // class.
                case ActionType.GiveUpAction:
                    return new ActionGiveUp(type, data);

                case ActionType.MarksMan:
                    return new ActionMarksMan(type, data);

                case ActionType.SkipTurn:
                    return new ActionSkipTurn(type, data);

                case ActionType.StartSingleMap:
                    return new ActionStartSingleMap(type, data);

                // ActionWhirlwind issues a DumbKick with param1 3 as its follow-up.
                case ActionType.DumbKick:
                    return new ActionDumbKick(type, data);

                // ActionThreateningThrust damages an enemy it cannot push through JustDamage; that
                // payload has no attacker id.
                case ActionType.JustDamage:
                    return new ActionJustDamage(type, data);

                case ActionType.JustDamage6:
                    return new ActionJustDamage6(type, data);

                case ActionType.Ricochet:
                    return new ActionAbilityRicochet(type, data);

                // Several cases use class names that differ from their type names; for example,
                // MoveMirrorCell creates ActionMoveUnitMirrorCell.
                case ActionType.MoveMirrorCell:
                    return new ActionMoveUnitMirrorCell(type, data);

                case ActionType.RageSwing:
                    return new ActionRageSwing(type, data);

                case ActionType.Bonebreaker:
                    return new ActionBonebreakerAbility(type, data);

                case ActionType.AgressiveThrust:
                    return new ActionAgressiveThrust(type, data);

                case ActionType.KaminariStrike:
                    return new ActionKaminariStrike(type, data);

                case ActionType.Cautious:
                    return new ActionCautious(type, data);

                // SandSplash, ThreateningThrust, Tornado, Whirlwind and YoungFury subclass
                // ActionKickUnit and reuse its resolution with changed dice, animations or
                // follow-ups.
                case ActionType.SandSplash:
                    return new ActionSandSplash(type, data);

                case ActionType.FlawlessSway:
                    return new ActionFlawlessSway(type, data);

                case ActionType.StealthilyKick:
                    return new ActionStealthilyKick(type, data);

                case ActionType.PitchforkPoke:
                    return new ActionPitchforkPoke(type, data);

                case ActionType.RemoveSingleUnitFromMap:
                    return new ActionRemoveSingleUnitFromMap(type, data);

                case ActionType.LastLunge:
                    return new ActionLastLunge(type, data);

                case ActionType.IWantSurrender:
                    return new ActionIWantSurrender(type, data);

                case ActionType.LaijutsuThrust:
                    return new ActionLaijutsuThrust(type, data);

                case ActionType.ComeCloser:
                    return new ActionComeCloser(type, data);

                case ActionType.StrikeOfVengeance:
                    return new ActionStrikeOfVengeance(type, data);

                case ActionType.Surrender:
                    return new ActionSurrender(type, data);

                case ActionType.ReRollCard:
                    return new ActionReRollCard(type, data);

                case ActionType.MoveByAbility:
                    return new ActionMoveByAbility(type, data);

                case ActionType.Bump:
                    return new ActionBumpUnit(type, data);

                case ActionType.AllMyStrange:
                    return new ActionAllMyStrange(type, data);

                case ActionType.YoungFury:
                    return new ActionYoungFury(type, data);

                // Thrust builds on ActionAgressiveThrust, only changing its animation and dice.
                case ActionType.Thrust:
                    return new ActionThrust(type, data);

                case ActionType.AddSingleUnitToMap:
                    return new ActionAddUnitToMap(type, data);

                case ActionType.MoveByAbilityPath:
                    return new ActionMoveByAbilityPath(type, data);

                case ActionType.PointBlankShot:
                    return new ActionPointBlankShot(type, data);

                case ActionType.JumpForward:
                    return new ActionJumpForward(type, data);

                case ActionType.NodatySwing:
                    return new ActionNodatySwing(type, data);

                case ActionType.MasterShot:
                    return new ActionMasterShot(type, data);

                case ActionType.Barrage:
                    return new ActionBarrage(type, data);

                case ActionType.KickUnitWithoutDropAgility:
                    return new ActionKickUnitWithoutDropAgility(type, data);

                // WellSetStrike and WellSetShot differ from UnitKick and UnitShoot only in their
                // fixed Dice(5) attack dice.
                case ActionType.WellSetStrike:
                    return new ActionWellSetStrike(type, data);

                case ActionType.WellSetShot:
                    return new ActionWellSetShot(type, data);

                case ActionType.ReinitAfterHash:
                    return new ActionReInitAfterHash(type, data);

                case ActionType.SecondSword:
                    return new ActionSecondSword(type, data);

                case ActionType.Tasudori:
                    return new ActionTasudori(type, data);

                case ActionType.StealThrough:
                    return new ActionStealThrough(type, data);

                case ActionType.ThreateningThrust:
                    return new ActionThreateningThrust(type, data);

                case ActionType.ShieldBump:
                    return new ActionShieldBump(type, data);

                case ActionType.Cleave:
                    return new ActionCleave(type, data);

                case ActionType.IdzanamyGift:
                    return new ActionIdzanamyGift(type, data);

                // KickWithoutRetaliation maps to ActionKickWithoutRetailation, whose spelling
                // differs from the enum member.
                case ActionType.KickWithoutRetaliation:
                    return new ActionKickWithoutRetailation(type, data);

                case ActionType.ShotDistance:
                    return new ActionShotDistance(type, data);

                case ActionType.InEye:
                    return new ActionInEye(type, data);

                case ActionType.Sacrifice:
                    return new ActionSacrifice(type, data);

                case ActionType.PreemptiveStrike:
                    return new ActionPreemptiveStrike(type, data);

                case ActionType.BlindLightning:
                    return new ActionBlindLightning(type, data);

                // Tornado and Whirlwind share the push logic, but Whirlwind also moves the
                // attacker and chains a DumbKick.
                case ActionType.Tornado:
                    return new ActionTornado(type, data);

                case ActionType.Whirlwind:
                    return new ActionWhirlwind(type, data);

                case ActionType.DancingBlade:
                    return new ActionDancingBlade(type, data);

                case ActionType.Expendable:
                    return new ActionExpendable(type, data);

                case ActionType.IWasReconnected:
                    return new ActionIWasReconnected(type, data);

                case ActionType.PressForward:
                    return new ActionPressForward(type, data);

                // MultiMove creates ActionMultiMoveByAbility, which is separate from MoveByAbility
                // and MoveByAbilityPath.
                case ActionType.MultiMove:
                    return new ActionMultiMoveByAbility(type, data);

                case ActionType.Stunning:
                    return new ActionStunning(type, data);

                case ActionType.PiercingVortex:
                    return new ActionPiercingVortex(type, data);

                case ActionType.Shuriken:
                    return new ActionShuriken(type, data);

                case ActionType.Poison:
                    return new ActionPoison(type, data);

                case ActionType.Kasirigama:
                    return new ActionKasirigama(type, data);

                case ActionType.BladeOnChain:
                    return new ActionBladeOnChain(type, data);

                // Types not listed here fall through to null rather than throwing.
                default:
                    return null;
            }
        }

        /// <summary>
        /// asParams defaults to null, so callers that omit it leave ASParams null on the action.
        /// </summary>
        public BushidoAction GetAction(ActionType type, object data, ActionServiceParams asParams = null)
        {
            var action = this.CreateAction(type, data);
            // Unmapped types skip the parameter step, and callers still receive the null and must
            // check it before calling Do.
            if (action != null)
            {
                action.SetActionServiceParams(asParams);
            }
            return action;
        }
    }
}
