/*
 * Maps an ability type to how its buff is displayed: GetBuffType chooses the lifetime rule that
 * BuffViewDeleteConditionChecker later tests, GetBuffViewType chooses the icon, and
 * GetBuffStanceType chooses the stance marker. Each is a static switch with a default branch, so
 * an ability type that is not listed still gets a value.
 */
using Assets.Logic.LogicBushido.Abilities;

namespace Assets.Logic.LogicBushido.BuffView
{
    public class BuffTypeFactory
    {
        public BuffTypeFactory()
        {
        }

        /// <summary>
        /// OneTurnBuffView entries are removed once the room's turn number passes the turn they
        /// started on, and OneRoundBuffView entries once the round passes. WhileHaveSameIdEffect
        /// entries stay while the unit has an effect with the entry's Id. Every other ability falls
        /// to WhileHaveSameIdAbility, which is kept while the unit has an ability with that Id.
        /// </summary>
        public static BuffType GetBuffType(AbilityType type)
        {
            switch (type)
            {
                case AbilityType.BreakThrough:
                case AbilityType.CrutialAttack:
                case AbilityType.Kasira:
                    return BuffType.OneTurnBuffView;
                case AbilityType.IgnoreControlZone:
                case AbilityType.DubbleMoral:
                case AbilityType.Surrounded:
                case AbilityType.OutNumbered:
                case AbilityType.Humility:
                case AbilityType.BraveInNumbers:
                case AbilityType.Test:
                case AbilityType.RunOver:
                
                
                    return BuffType.WhileHaveSameIdEffect;
                case AbilityType.AllMoveBuff:
                case AbilityType.CurseDebuff:
                case AbilityType.PanicSpreadDebuf:
                
                    return BuffType.OneRoundBuffView;
                default:
                    return BuffType.WhileHaveSameIdAbility;
            }
        }

        /// <summary>
        /// Several groups share one icon: both debuff case groups here return icon_fstat_debuff, as
        /// do separate pairs for morale, agility, dice and shield icons. An ability that appears
        /// here but not in GetBuffType still gets its lifetime from that method's default. Types
        /// that are not listed show icon_fstat_buff.
        /// </summary>
        public static BuffViewType GetBuffViewType(AbilityType type)
        {
            switch (type)
            {
                case AbilityType.ConfusionDebuf:
                case AbilityType.CantAttack:
                    return BuffViewType.icon_fstat_confused;
                case AbilityType.MakeMeleeDebuf:
                    return BuffViewType.icon_fstat_gundown;
                case AbilityType.PommelHitDebuf:
                    return BuffViewType.icon_fstat_dicepenalty;
                case AbilityType.BondsOfHospitalityDebuff:
                case AbilityType.ThuggishTechniquesDebuff:
                    return BuffViewType.icon_fstat_debuff;
                case AbilityType.CrutialAttack:
                case AbilityType.DubbleMoral:
                    return BuffViewType.icon_fstat_moraleboost;
                case AbilityType.BreakThrough:
                case AbilityType.AllMoveBuff:
                    return BuffViewType.icon_fstat_agilityboost;
                case AbilityType.Surrounded:
                    return BuffViewType.icon_fstat_surrounded;
                case AbilityType.OutNumbered:
                    return BuffViewType.icon_fstat_outnumbered;
                case AbilityType.Winded:
                case AbilityType.PanicSpreadDebuf:
                case AbilityType.MainEnemyDebuff:
                case AbilityType.CurseDebuff:
                case AbilityType.JugSakeDebuff:
                    return BuffViewType.icon_fstat_debuff;
                case AbilityType.SnakeInGrassDebuf:
                    return BuffViewType.icon_fstat_snake;
                case AbilityType.PureIntentBuff:
                    return BuffViewType.icon_fstat_keeneye;
                case AbilityType.Test:
                case AbilityType.RunOver:
                case AbilityType.BraveInNumbers:
                    return BuffViewType.icon_fstat_diceboost;
                case AbilityType.UnderShield:
                case AbilityType.ShieldCoverBuff:
                    return BuffViewType.icon_fstat_shield;
                case AbilityType.RecruitDebuff:
                    return BuffViewType.icon_fstat_kunoichi;
                case AbilityType.PoisonDebuf:
                    return BuffViewType.icon_fstat_poison;
                default:
                    return BuffViewType.icon_fstat_buff;
            }
        }

        /// <summary>
        /// Only DefensiveStance gets a stance marker; every other type returns none.
        /// </summary>
        public static StanceViewType GetBuffStanceType(AbilityType abilityType)
        {
            switch (abilityType)
            {
                 case AbilityType.DefensiveStance:
                    return StanceViewType.aby00;
                default:
                   return StanceViewType.none;
            }
        }
        


    }
}
