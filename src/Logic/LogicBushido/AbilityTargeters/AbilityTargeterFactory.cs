/*
 * Maps each ability type to the targeter object that decides where that ability may be aimed.
 * Callers get an IAvailableHexGetter back and call GetAvailableHexs on it with the caster's hex. A
 * new targeter is built on every call, and the type passed in is stored in it. Several targeters
 * use that stored type to drop units that cannot receive the ability. Any type without its own
 * case falls to StandartOneHexTargeter.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Abilities;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
	public class AbilityTargeterFactory
	{
		/// <summary>
		/// The constructor does nothing. The factory is used only through its static method.
		/// </summary>
		public AbilityTargeterFactory ()
		{

		}
		/// <summary>
		/// Several types share one class. For example, Ricochet, SteadyAim and WellSetShot all get
		/// StandartRangeHexTargeter, but each instance still carries its own type for the per-unit
		/// immunity checks.
		/// </summary>
		public static IAvailableHexGetter GetAvailableHexGetter(AbilityType type){
			switch (type) {
				// melee 
				case AbilityType.Hadome:
				// Hadome and Kasirigama share HadomeTargeter's test: an enemy within three hexes
				// with a passable approach hex.
				case AbilityType.Kasirigama: return new HadomeTargeter(type);
				case AbilityType.StealthilyKick: return new SurroundedMeleeTargeters(type);
				case AbilityType.MasterShot: return new StandartRangeHexTargeter(type);
				case AbilityType.Shuriken: return new ShurikenTargeter(type);


				// shots
				case AbilityType.StraightShot: return new StraightShotTargeter(type);
				case AbilityType.PointBlankShot: return new PointBlankShotTargeter(type);
				case AbilityType.Ricochet:
				case AbilityType.SteadyAim:
				case AbilityType.WellSetShot: return new StandartRangeHexTargeter (type);

				case AbilityType.Thrust:
				case AbilityType.AgressiveThrust: return new ThrustTargeter(type);
			
				// TokenBoiler, like JugWithSnakes and HeavySpear further down, gets
				// AllHexTargeter, so any hex on the map is accepted.
				case AbilityType.TokenBoiler: return new AllHexTargeter(type);

				// spells
				case AbilityType.Recruit: return new AbilityRecruitTargeter(type);
				case AbilityType.Enchant: return new AbilityEnchartTargeter(type);
				case AbilityType.BlindLightning: return new AbilityBlindLightningTargeter(type);

				case AbilityType.BatteringRam: return new BatteringRamTargeter(type);
				// self
				case AbilityType.JumpForward:return new JumpForwardTargeter(type);
				case AbilityType.JustScratch:
				case AbilityType.MoralMark:
				case AbilityType.ClearMind:
				case AbilityType.Concentration:
				case AbilityType.GetOverHere:
				case AbilityType.Block:
				// All of these self-style abilities share MyUnitsTargeter and differ only in the
				// type they store.
				case AbilityType.Duck: return new MyUnitsTargeter(type);
				case AbilityType.Loockout:return new LoockoutTargeter(type);

				// self for all around units
				case AbilityType.TokenHeal: 
				// TokenHeal, TokenArmor and GrindingWheel use NeighborAndSelfUnit. WoundBandage
				// and BringToLife use NeighboringMyUnits.
				case AbilityType.TokenArmor:return new NeighborAndSelfUnit(type);
				case AbilityType.WoundBandage: return new NeighboringMyUnits(type);

				//one hex abilities
				case AbilityType.Provocation:
				case AbilityType.Affront:
				case AbilityType.Confusion:
				case AbilityType.Taunt:
				case AbilityType.SnakeInGrass:return new AllEnemyTargeter(type);
				case AbilityType.ShieldCover:return new OneHexAllyTargeter(type);
				case AbilityType.MarksMan:
				case AbilityType.PureIntent: return new StandartRangeHexTargeter(type);
				case AbilityType.ThuggishTechniques:
				case AbilityType.BondsOfHospitality: return new AllEnemyTargeter(type);

			// The default label sits among the other cases, but C# switch matching does not depend
			// on label order. The cases after it still take their own branches, and only unlisted
			// types reach the default.
			default:return new StandartOneHexTargeter(type);
			case AbilityType.Curse: return new AllUnitsTargeter(type);
			case AbilityType.InEye: return new StandartRangeHexTargeter (type);
			case AbilityType.MainEnemy: return new AllEnemyTargeter(type);
			case AbilityType.JugWithSnakes:
			case AbilityType.HeavySpear: return new AllHexTargeter(type);
			case AbilityType.DancingWithWind: return new MyUnitsTargeter(type);
			case AbilityType.JugSake: return new AllEnemyTargeter(type);
			case AbilityType.Blast: return new AbilityBlastTargeter(type);
			case AbilityType.GrindingWheel: return new NeighborAndSelfUnit(type);
			case AbilityType.BeastTrap:return new AbilityBeastTrapTargeter(type);

			// SmokeScreenShow is aimed at hexes the current room reports as movable rather than at
			// units.
			case AbilityType.SmokeScreenShow:return new AvailableMoveHexTargeter(type);
			case AbilityType.BringToLife: return new NeighboringMyUnits(type);
			case AbilityType.PreemptiveStrike: return new LoockoutTargeter(type);
			case AbilityType.Poison:return new StandartRangeHexTargeter(type);
			}	
		}
	} 
}
