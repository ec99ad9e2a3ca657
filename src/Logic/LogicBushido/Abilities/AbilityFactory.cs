/*
 * Maps between AbilityType enum values and concrete Ability subclasses in both directions, and
 * flags a small set of types for a view check. GetAbility is the entry point for building. It asks
 * GetNewAbility for a fresh instance chosen by a switch, then hands that instance the caller's
 * data through SetData before returning it. GetAbilityType goes the other way: it runs a chain of
 * type tests on an existing instance and returns the first matching enum value.
 * IsAbilityViewIgnore answers from the enum value alone, and no member keeps state between calls.
 */
using Assets.Logic.LogicBushido.Abilities;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    /// Has no fields and only static members, so calls share no state. The switch in GetNewAbility
    /// and the if-chain in GetAbilityType are two hand-kept tables. Any AbilityType added to one
    /// must be added to the other with the same class. Otherwise a built ability will not map back
    /// to the value it was built from.
    /// </summary>
    public class AbilityFactory
    {
        /// <summary>
        /// Builds a ready ability. The type picks the class, and data goes untouched to that
        /// instance's SetData, so each Ability subclass decides what shape data must have, not this
        /// method. Every call returns a new object, even for the same type and data. If type has no
        /// case in GetNewAbility, the factory yields null and the SetData call below throws
        /// NullReferenceException instead of returning null. Callers must therefore pass only types
        /// that have a case.
        /// </summary>
        public static Ability GetAbility(AbilityType type, object data)
        {
            // Creation and data setup are split so that GetNewAbility stays a plain type-to-class
            // lookup that needs no data.
            Ability ability = GetNewAbility(type);
            // Runs before the return, so the caller only ever receives an instance whose data has
            // already been applied. Data may be any object, including null, and is passed on as
            // is.
            ability.SetData(data);
            // The instance is handed over to the caller; the factory keeps no reference to it.
            return ability;
        }

        /// <summary>
        /// Plain lookup from enum value to a new instance of the matching class. Each case
        /// constructs with the parameterless constructor and returns at once, so no case falls
        /// through and no instance is reused or cached. Two calls with the same type give two
        /// separate objects. The enum value and the class name usually match after the Ability
        /// prefix, but a few pairs differ and are noted at their cases, which matters when
        /// searching for the class behind a type.
        /// </summary>
        private static Ability GetNewAbility(AbilityType type)
        {
            // The switch has no default branch. Any value without a case, such as a member added
            // to AbilityType but not listed here or an integer cast to the enum, leaves the switch
            // and reaches the null return at the end.
            switch (type)
            {
                // Case order carries no meaning here, because each label is matched by value. New
                // cases can go anywhere, though keeping them at the end makes it easier to compare
                // this list with the if-chain in GetAbilityType.
                case AbilityType.Swoop:
                    return new AbilitySwoop();
                case AbilityType.RunOver:
                    return new AbilityRunOver();
                // AbilityTest is also what GetAbilityType reports for anything it cannot match. A
                // Test value coming back from that method therefore does not by itself prove the
                // instance was built from this case.
                case AbilityType.Test:
                    return new AbilityTest();
                case AbilityType.SuddenThrust:
                    return new AbilitySuddenThrust();
                case AbilityType.SteadyAim:
                    return new AbilitySteadyAim();
                // MeleePenalty is one of the eight values IsAbilityViewIgnore flags; being flagged
                // there does not change how it is built here.
                case AbilityType.MeleePenalty:
                    return new AbilityMeleePenalty();
                case AbilityType.BraveInNumbers:
                    return new AbilityBraveInNumbers();
                case AbilityType.HiddenDagger:
                    return new AbilityHiddenDagger();
                case AbilityType.ShortBow:
                    return new AbilityShortBow();
                case AbilityType.BatteringRam:
                    return new AbilityBatteringRam();
                case AbilityType.PommelHit:
                    return new AbilityPommelHit();
                // Many abilities come as a base entry plus one or more Buff, Debuf or Debuff
                // entries, like this pair. Each is its own enum value with its own class, and this
                // factory creates each one independently with no link between them.
                case AbilityType.PommelHitDebuf:
                    return new AbilityPommelHitDebuf();
                case AbilityType.Reckless:
                    return new AbilityReckless();
                case AbilityType.LongBow:
                    return new AbilityLongBow();
                case AbilityType.RangeBlockPenalty:
                    return new AbilityRangeBlockPenalty();
                case AbilityType.BreakThrough:
                    return new AbilityBreakThrough();
                case AbilityType.IgnoreControlZone:
                    return new AbilityIgnoreControlZone();
                case AbilityType.Confusion:
                    return new AbilityConfusion();
                case AbilityType.ConfusionDebuf:
                    return new AbilityConfusionDebuf();
                case AbilityType.CrutialAttack:
                    return new AbilityCrutialAttack();
                // The enum spells this value DubbleMoral while the class is AbilityMoralDubble.
                // The reverse test in GetAbilityType uses the same pair, so both places must
                // change together if either name changes.
                case AbilityType.DubbleMoral:
                    return new AbilityMoralDubble();
                case AbilityType.StraightShot:
                    return new AbilityStraightShot();
                case AbilityType.MarksMan:
                    return new AbilityMarksMan();
                case AbilityType.Arquebus:
                    return new AbilityArquebus();
                case AbilityType.AllMove:
                    return new AbilityAllMove();
                // In GetAbilityType this Buff class is tested ahead of AllMove, the opposite of
                // the order here; see the note there on why order can matter in that method.
                case AbilityType.AllMoveBuff:
                    return new AbilityAllMoveBuff();
                case AbilityType.JustScratch:
                    return new AbilityJustScratch();
                case AbilityType.Surrounded:
                    return new AbilitySurrounded();
                case AbilityType.OutNumbered:
                    return new AbilityOutNumbered();
                case AbilityType.Opportunity:
                    return new AbilityOpportunity();
                case AbilityType.MoveOrShot:
                    return new AbilityMoveOrShot();
                case AbilityType.MakeMeleeDebuf:
                    return new AbilityMakeMeleeDebuf();
                case AbilityType.HandOfDestiny:
                    return new AbilityHandOfDestiny();
                case AbilityType.WeWin:
                    return new AbilityWeWin();
                case AbilityType.WeLose:
                    return new AbilityWeLose();
                case AbilityType.Ricochet:
                    return new AbilityRicochet();
                case AbilityType.BluntAttack:
                    return new AbilityBluntAttack();
                case AbilityType.Winded:
                    return new AbilityWinded();
                case AbilityType.RageSwing:
                    return new AbilityRageSwing();
                case AbilityType.LightFeet:
                    return new AbilityLightFeet();
                case AbilityType.Bonebreaker:
                    return new AbilityBonebreaker();
                case AbilityType.Taunt:
                    return new AbilityTaunt();
                case AbilityType.TauntDebuf:
                    return new AbilityTauntDebuf();
                case AbilityType.BiggerTarget:
                    return new AbilityBiggerTarget();
                case AbilityType.BiggerTargetBuff:
                    return new AbilityBiggerTargetBuff();
                case AbilityType.Cautious:
                    return new AbilityCautious();
                case AbilityType.EasyTarget:
                    return new AbilityEasyTarget();
                case AbilityType.KaminariStrike:
                    return new AbilityKaminariStrike();
                case AbilityType.LastLunge:
                    return new AbilityLastLunge();
                case AbilityType.KnownWarrior:
                    return new AbilityKnownWarrior();
                case AbilityType.AgressiveThrust:
                    return new AbilityAgressiveThrust();
                case AbilityType.SandSplash:
                    return new AbilitySandSplash();
                case AbilityType.FlawlessSway:
                    return new AbilityFlawlessSway();
                case AbilityType.RightChoice:
                    return new AbilityRightChoice();
                case AbilityType.DefensiveStance:
                    return new AbilityDefensiveStance();
                case AbilityType.StealthilyKick:
                    return new AbilityStealthilyKick();
                case AbilityType.Marauder:
                    return new AbilityMarauder();
                case AbilityType.Thief:
                    return new AbilityThief();
                case AbilityType.PitchforkPoke:
                    return new AbilityPitchforkPoke();
                case AbilityType.LaijutsuThrust:
                    return new AbilityLaijutsuThrust();
                case AbilityType.AvoidDeath:
                    return new AbilityAvoidDeath();
                case AbilityType.ComeCloser:
                    return new AbilityComeCloser();
                case AbilityType.Kasira:
                    return new AbilityKasira();
                case AbilityType.LeadsAttack:
                    return new AbilityLeadsAttack();
                case AbilityType.StrikeOfVengeance:
                    return new AbilityStrikeOfVengeance();
                case AbilityType.Affront:
                    return new AbilityAffront();
                case AbilityType.Provocation:
                    return new AbilityProvocation();
                case AbilityType.PanicSpread:
                    return new AbilityPanicSpread();
                case AbilityType.PanicSpreadDebuf:
                    return new AbilityPanicSpreadDebuf();
                case AbilityType.Humility:
                    return new AbilityHumility();
                case AbilityType.Bump:
                    return new AbilityBump();
                case AbilityType.GiveMyTurn:
                    return new AbilityGiveMyTurn();
                case AbilityType.FaithfulServant:
                    return new AbilityFaithfulServant();
                case AbilityType.AllMyStrange:
                    return new AbilityAllMyStrange();
                case AbilityType.YoungFury:
                    return new AbilityYoungFury();
                case AbilityType.FirstBlood:
                    return new AbilityFirstBlood();
                case AbilityType.Thrust:
                    return new AbilityThrust();
                case AbilityType.SkilledWithJari:
                    return new AbilitySkilledWithJari();
                case AbilityType.CloseOrder:
                    return new AbilityCloseOrder();
                case AbilityType.SuccessfulSolution:
                    return new AbilitySuccessfulSolution();
                case AbilityType.SuccessfulSolutionBuff:
                    return new AbilitySuccessfulSolutionBuff();
                case AbilityType.PointBlankShot:
                    return new AbilityPointBlankShot();
                case AbilityType.QuickReply:
                    return new AbilityQuickReply();
                case AbilityType.HealOnTurnStart:
                    return new AbilityHealOnTurnStart();
                case AbilityType.Dummy:
                    return new AbilityDummy();
                case AbilityType.JumpForward:
                    return new AbilityJumpForward();
                case AbilityType.NodatySwing:
                    return new AbilityNodatySwing();
                case AbilityType.IndicativeShot:
                    return new AbilityIndicativeShot();
                case AbilityType.MasterShot:
                    return new AbilityMasterShot();
                case AbilityType.MoralMark:
                    return new AbilityMoralMark();
                case AbilityType.MoralMarkBuff:
                    return new AbilityMoralMarkBuff();
                case AbilityType.Dreamer:
                    return new AbilityDreamer();
                case AbilityType.Intimidation:
                    return new AbilityIntimidation();
                case AbilityType.IntimidationDebuff:
                    return new AbilityIntimidationDebuff();
                case AbilityType.ExponentialAttack:
                    return new AbilityExponentialAttack();
                case AbilityType.ExponentialAttackBuff:
                    return new AbilityExponentialAttackBuff();
                case AbilityType.ClearMind:
                    return new AbilityClearMind();
                case AbilityType.DivineWind:
                    return new AbilityDivineWind();
                // These three values each map to their own class. Asking for MainEnemy yields only
                // AbilityMainEnemy, so the Buff or Debuff variant has to be requested through
                // GetAbility separately.
                case AbilityType.MainEnemy:
                    return new AbilityMainEnemy();
                case AbilityType.MainEnemyDebuff:
                    return new AbilityMainEnemyDebuff();
                case AbilityType.MainEnemyBuff:
                    return new AbilityMainEnemyBuff();
                case AbilityType.Concentration:
                    return new AbilityConcentration();
                case AbilityType.ConcentrationBuff:
                    return new AbilityConcentrationBuff();
                case AbilityType.ConcentrationDebuff:
                    return new AbilityConcentrationDebuff();
                case AbilityType.NoRetaliation:
                    return new AbilityNoRetaliation();
                case AbilityType.NoRetaliationBuff:
                    return new AbilityNoRetaliationBuff();
                case AbilityType.NoRetaliationDebuff:
                    return new AbilityNoRetaliationDebuff();
                case AbilityType.BondsOfHospitality:
                    return new AbilityBondsOfHospitality();
                case AbilityType.BondsOfHospitalityDebuff:
                    return new AbilityBondsOfHospitalityDebuff();
                case AbilityType.PureIntent:
                    return new AbilityPureIntent();
                case AbilityType.PureIntentBuff:
                    return new AbilityPureIntentBuff();
                case AbilityType.HereAndNow:
                    return new AbilityHereAndNow();
                case AbilityType.ThuggishTechniques:
                    return new AbilityThuggishTechniques();
                case AbilityType.ThuggishTechniquesDebuff:
                    return new AbilityThuggishTechniquesDebuff();
                case AbilityType.Rush:
                    return new AbilityRush();
                case AbilityType.Loockout:
                    return new AbilityLoockout();
                case AbilityType.AttackFormation:
                    return new AbilityAttackFormation();
                case AbilityType.AttackFormationBuff:
                    return new AbilityAttackFormationBuff();
                case AbilityType.Barrage:
                    return new AbilityBarrage();
                case AbilityType.Cover:
                    return new AbilityCover();
                case AbilityType.CoverDebuff:
                    return new AbilityCoverDebuff();
                case AbilityType.CoverBuff:
                    return new AbilityCoverBuff();
                case AbilityType.Veteran:
                    return new AbilityVeteran();
                case AbilityType.Dash:
                    return new AbilityDash();
                case AbilityType.WellSetStrike:
                    return new AbilityWellSetStrike();
                // The enum value WellSetShot maps to the class spelled AbilityWellsetshot, whose
                // casing differs from AbilityWellSetStrike just above; the reverse test uses the
                // same class name.
                case AbilityType.WellSetShot:
                    return new AbilityWellsetshot();
                case AbilityType.PermanentDiceBuff:
                    return new AbilityPermanentDiceBuff();
                case AbilityType.SnakeInGrass:
                    return new AbilitySnakeInGrass();
                case AbilityType.SnakeInGrassDebuf:
                    return new AbilitySnakeInGrassDebuf();
                case AbilityType.Caution:
                    return new AbilityCaution();
                case AbilityType.CautionDeBuff:
                    return new AbilityCautionDeBuff();
                case AbilityType.Kamikaze:
                    return new AbilityKamikaze();
                case AbilityType.KamikazeDebuff:
                    return new AbilityKamikazeDebuff();
                case AbilityType.Duck:
                    return new AbilityDuck();
                case AbilityType.DuckBuff:
                    return new AbilityDuckBuff();
                case AbilityType.SecondSword:
                    return new AbilitySecondSword();
                case AbilityType.MySelf:
                    return new AbilityMySelf();
                case AbilityType.Tasudori:
                    return new AbilityTasudori();
                case AbilityType.StealThrough:
                    return new AbilityStealThrough();
                case AbilityType.ThreateningThrust:
                    return new AbilityThreateningThrust();
                case AbilityType.WoundBandage:
                    return new AbilityWoundBandage();
                case AbilityType.UnderShield:
                    return new AbilityUnderShield();
                case AbilityType.UnderShieldMelee:
                    return new AbilityUnderShieldMelee();
                case AbilityType.UnderShieldMeleeDebuf:
                    return new AbilityUnderShieldMeleeDebuf();
                case AbilityType.ShieldBump:
                    return new AbilityShieldBump();
                // ShieldCover maps to AbilitySheldCover, whose spelling differs from the enum
                // value and from the Buff and DeBuff classes that follow; search for this spelling
                // when looking for its class.
                case AbilityType.ShieldCover:
                    return new AbilitySheldCover();
                case AbilityType.ShieldCoverBuff:
                    return new AbilityShieldCoverBuff();
                case AbilityType.ShieldCoverDeBuff:
                    return new AbilityShieldCoverDeBuff();
                case AbilityType.Cleave:
                    return new AbilityCleave();
                case AbilityType.IdzanamyGift:
                    return new AbilityIdzanamyGift();
                case AbilityType.DiceReroll:
                    return new AbilityDiceReroll();
                // DiceReroll, OneDiceReroll and TwoDiceReroll are three separate values, each with
                // its own class. The factory gives no relation between them, so each request gets
                // only its own class.
                case AbilityType.OneDiceReroll:
                    return new AbilityOneDiceReroll();
                case AbilityType.TwoDiceReroll:
                    return new AbilityTwoDiceReroll();
                case AbilityType.TokenHeal:
                    return new AbilityTokenHeal();
                case AbilityType.TokenArmor:
                    return new AbilityTokenArmor();
                case AbilityType.TokenBoiler:
                    return new AbilityTokenBoiler();
                // TokenMoral maps to AbilityTokenGiveMoral. Unlike the three Token cases above it,
                // this class name adds a word to the enum value.
                case AbilityType.TokenMoral:
                    return new AbilityTokenGiveMoral();
                case AbilityType.HeavyArmor:
                    return new AbilityHeavyArmor();
                case AbilityType.HeavyArmorDebuff:
                    return new AbilityHeavyArmorDebuff();
                case AbilityType.ShotDistance:
                    return new AbilityShotDistance();
                case AbilityType.KillOnMove:
                    return new AbilityKillOnMove();
                // CantAttack maps to AbilityCantAttackDebuf, whose name carries a Debuf suffix the
                // enum value lacks; the reverse test uses the same pair.
                case AbilityType.CantAttack:
                    return new AbilityCantAttackDebuf();
                case AbilityType.Hadome:
                    return new AbilityHadome();
                case AbilityType.BloodRage:
                    return new AbilityBloodRage();
                case AbilityType.Nimble:
                    return new AbilityNimble();
                case AbilityType.NimbleDebuf:
                    return new AbilityNimbleDebuf();
                case AbilityType.InEye:
                    return new AbilityInEye();
                case AbilityType.BeastTrap:
                    return new AbilityBeastTrap();
                case AbilityType.Sacrifice:
                    return new AbilitySacrifice();
                case AbilityType.BeastTrapHolder:
                    return new AbilityBeastTrapHolder();
                case AbilityType.PreemptiveStrike:
                    return new AbilityPreemptiveStrike();
                case AbilityType.BringToLife:
                    return new AbilityBringToLife();
                case AbilityType.SuddenCoward:
                    return new AbilitySuddenCoward();
                case AbilityType.LovedByEveryone:
                    return new AbilityLovedByEveryone();
                case AbilityType.Tornado:
                    return new AbilityTornado();
                case AbilityType.BlindLightning:
                    return new AbilityBlindLightning();
                // HeavySpear maps to AbilityTokenHeavySpear, so its class sorts by name among the
                // Token classes even though its enum value does not.
                case AbilityType.HeavySpear:
                    return new AbilityTokenHeavySpear();
                case AbilityType.GrindingWheel:
                    return new AbilityGrindingWheel();
                case AbilityType.GrindingWheelBuff:
                    return new AbilityGrindingWheelBuff();
                case AbilityType.Capture:
                    return new AbilityCapture();
                case AbilityType.SwordMaster:
                    return new AbilitySwordMaster();
                case AbilityType.YadomyDjutsu:
                    return new AbilityYadomyDjutsu();
                case AbilityType.Whirlwind:
                    return new AbilityWhirlwind();
                case AbilityType.DancingBlade:
                    return new AbilityDancingBlade();
                case AbilityType.Expendable:
                    return new AbilityExpendable();
                case AbilityType.Inspiration:
                    return new AbilityInspiration();
                case AbilityType.InspirationBuff:
                    return new AbilityInspirationBuff();
                case AbilityType.GetOverHere:
                    return new AbilityGetOverHere();
                case AbilityType.CallToRevenge:
                    return new AbilityCallToRevenge();
                case AbilityType.Block:
                    return new AbilityBlock();
                case AbilityType.BlockBuff:
                    return new AbilityBlockBuff();
                case AbilityType.Rest:
                    return new AbilityRest();
                case AbilityType.PressForward:
                    return new AbilityPressForward();
                case AbilityType.Curse:
                    return new AbilityCurse();
                case AbilityType.CurseDebuff:
                    return new AbilityCurseDebuff();
                case AbilityType.Blast:
                    return new AbilityBlast();
                case AbilityType.JugWithSnakes:
                    return new AbilityJugWithSnakes();
                case AbilityType.DancingWithWind:
                    return new AbilityDancingWithWind();
                case AbilityType.JugSake:
                    return new AbilityJugSake();
                case AbilityType.JugSakeDebuff:
                    return new AbilityJugSakeDebuff();
                case AbilityType.Enchant:
                    return new AbilityEnchant();
                case AbilityType.SecretLover:
                    return new AbilitySecretLover();
                case AbilityType.Recruit:
                    return new AbilityRecruit();
                case AbilityType.RecruitDebuff:
                    return new AbilityRecruitDebuff();
                // The enum value SmokeScreenShow maps to AbilitySmokeScreen, while SmokeScreenBack
                // on the next case keeps its full name in the class. The reverse test returns
                // SmokeScreenShow for AbilitySmokeScreen.
                case AbilityType.SmokeScreenShow:
                    return new AbilitySmokeScreen();
                case AbilityType.SmokeScreenBack:
                    return new AbilitySmokeScreenBack();
                case AbilityType.Stunning:
                    return new AbilityStunning();
                case AbilityType.PiercingVortex:
                    return new AbilityPiercingVortex();
                case AbilityType.FineReaction:
                    return new AbilityFineReaction();
                case AbilityType.Shuriken:
                    return new AbilityShuriken();
                case AbilityType.Fukybari:
                    return new AbilityFukybari();
                case AbilityType.PoisonMaster:
                    return new AbilityPoisonMaster();
                case AbilityType.Poison:
                    return new AbilityPoison();
                case AbilityType.PoisonDebuf:
                    return new AbilityPoisonDebuf();
                case AbilityType.Kasirigama:
                    return new AbilityKasirigama();
                case AbilityType.LonelyVictim:
                    return new AbilityLonelyVictim();
                case AbilityType.BladeOnChain:
                    return new AbilityBladeOnChain();
                // Last case in the table. When a new AbilityType gains a class, add its case here
                // and the matching test at the end of GetAbilityType so the two directions stay in
                // step.
                case AbilityType.InEyeFukibary:
                    return new AbilityInEyeFukibary();
            }

            // Reached for any value the switch does not list. The only caller, GetAbility, does
            // not check for null, so such a value surfaces there as a NullReferenceException from
            // SetData.
            return null;
        }

        /// <summary>
        /// Recovers the enum value for an existing instance, the inverse of GetNewAbility. It tests
        /// the runtime type against each class in turn and returns on the first hit. The cost grows
        /// with position: an AbilityInEyeFukibary passes through every earlier test before
        /// matching. Null and any class without a test here fall through to the Test default at the
        /// end. The result is never an error, but unknown input cannot be told apart from a real
        /// AbilityTest.
        /// </summary>
        public static AbilityType GetAbilityType(Ability abil)
        {
            // The is operator is also true when the object derives from the tested class. If any
            // listed class inherits from another listed class, whichever test comes first decides
            // the result, so this chain cannot be reordered as freely as the factory's cases. On a
            // null argument every is test is false.
            if (abil is AbilitySwoop)
                return AbilityType.Swoop;
            if (abil is AbilityRunOver)
                return AbilityType.RunOver;
            // Test sits early in the chain, so an AbilityTest instance returns here directly
            // rather than reaching the identical default at the end.
            if (abil is AbilityTest)
                return AbilityType.Test;
            if (abil is AbilitySuddenThrust)
                return AbilityType.SuddenThrust;
            if (abil is AbilitySteadyAim)
                return AbilityType.SteadyAim;
            // From here the order starts to differ from the factory's switch; for example,
            // HiddenDagger is tested before MeleePenalty. This does not change results unless one
            // of these classes derives from another.
            if (abil is AbilityHiddenDagger)
                return AbilityType.HiddenDagger;
            if (abil is AbilityMeleePenalty)
                return AbilityType.MeleePenalty;
            if (abil is AbilityBraveInNumbers)
                return AbilityType.BraveInNumbers;
            if (abil is AbilityShortBow)
                return AbilityType.ShortBow;
            if (abil is AbilityBatteringRam)
                return AbilityType.BatteringRam;
            if (abil is AbilityPommelHit)
                return AbilityType.PommelHit;
            if (abil is AbilityPommelHitDebuf)
                return AbilityType.PommelHitDebuf;
            if (abil is AbilityReckless)
                return AbilityType.Reckless;
            if (abil is AbilityLongBow)
                return AbilityType.LongBow;
            if (abil is AbilityRangeBlockPenalty)
                return AbilityType.RangeBlockPenalty;
            if (abil is AbilityBreakThrough)
                return AbilityType.BreakThrough;
            if (abil is AbilityIgnoreControlZone)
                return AbilityType.IgnoreControlZone;
            if (abil is AbilityConfusion)
                return AbilityType.Confusion;
            if (abil is AbilityConfusionDebuf)
                return AbilityType.ConfusionDebuf;
            if (abil is AbilityCrutialAttack)
                return AbilityType.CrutialAttack;
            // The reverse of the DubbleMoral case in the factory: class AbilityMoralDubble gives
            // back DubbleMoral.
            if (abil is AbilityMoralDubble)
                return AbilityType.DubbleMoral;
            if (abil is AbilityMarksMan)
                return AbilityType.MarksMan;
            if (abil is AbilityStraightShot)
                return AbilityType.StraightShot;
            if (abil is AbilityArquebus)
                return AbilityType.Arquebus;
            // AllMoveBuff is checked before AllMove. If AbilityAllMoveBuff were a subclass of
            // AbilityAllMove, putting AllMove first would make every buff instance report AllMove;
            // testing the more specific class first avoids that.
            if (abil is AbilityAllMoveBuff)
                return AbilityType.AllMoveBuff;
            if (abil is AbilityAllMove)
                return AbilityType.AllMove;
            if (abil is AbilityJustScratch)
                return AbilityType.JustScratch;
            if (abil is AbilitySurrounded)
                return AbilityType.Surrounded;
            if (abil is AbilityOutNumbered)
                return AbilityType.OutNumbered;
            if (abil is AbilityOpportunity)
                return AbilityType.Opportunity;
            if (abil is AbilityMoveOrShot)
                return AbilityType.MoveOrShot;
            if (abil is AbilityMakeMeleeDebuf)
                return AbilityType.MakeMeleeDebuf;
            if (abil is AbilityHandOfDestiny)
                return AbilityType.HandOfDestiny;
            if (abil is AbilityWeWin)
                return AbilityType.WeWin;
            if (abil is AbilityWeLose)
                return AbilityType.WeLose;
            if (abil is AbilityRicochet)
                return AbilityType.Ricochet;
            if (abil is AbilityBluntAttack)
                return AbilityType.BluntAttack;
            if (abil is AbilityWinded)
                return AbilityType.Winded;
            if (abil is AbilityRageSwing)
                return AbilityType.RageSwing;
            if (abil is AbilityLightFeet)
                return AbilityType.LightFeet;
            if (abil is AbilityBonebreaker)
                return AbilityType.Bonebreaker;
            if (abil is AbilityTaunt)
                return AbilityType.Taunt;
            if (abil is AbilityTauntDebuf)
                return AbilityType.TauntDebuf;
            if (abil is AbilityBiggerTarget)
                return AbilityType.BiggerTarget;
            if (abil is AbilityBiggerTargetBuff)
                return AbilityType.BiggerTargetBuff;
            if (abil is AbilityCautious)
                return AbilityType.Cautious;
            if (abil is AbilityEasyTarget)
                return AbilityType.EasyTarget;
            if (abil is AbilityKaminariStrike)
                return AbilityType.KaminariStrike;
            if (abil is AbilityLastLunge)
                return AbilityType.LastLunge;
            if (abil is AbilityKnownWarrior)
                return AbilityType.KnownWarrior;
            if (abil is AbilityAgressiveThrust)
                return AbilityType.AgressiveThrust;
            if (abil is AbilitySandSplash)
                return AbilityType.SandSplash;
            if (abil is AbilityFlawlessSway)
                return AbilityType.FlawlessSway;
            if (abil is AbilityRightChoice)
                return AbilityType.RightChoice;
            if (abil is AbilityDefensiveStance)
                return AbilityType.DefensiveStance;
            if (abil is AbilityStealthilyKick)
                return AbilityType.StealthilyKick;
            if (abil is AbilityMarauder)
                return AbilityType.Marauder;
            if (abil is AbilityThief)
                return AbilityType.Thief;
            if (abil is AbilityPitchforkPoke)
                return AbilityType.PitchforkPoke;
            if (abil is AbilityLaijutsuThrust)
                return AbilityType.LaijutsuThrust;
            if (abil is AbilityAvoidDeath)
                return AbilityType.AvoidDeath;
            if (abil is AbilityComeCloser)
                return AbilityType.ComeCloser;
            if (abil is AbilityKasira)
                return AbilityType.Kasira;
            if (abil is AbilityLeadsAttack)
                return AbilityType.LeadsAttack;
            if (abil is AbilityStrikeOfVengeance)
                return AbilityType.StrikeOfVengeance;
            if (abil is AbilityAffront)
                return AbilityType.Affront;
            if (abil is AbilityProvocation)
                return AbilityType.Provocation;
            if (abil is AbilityPanicSpread)
                return AbilityType.PanicSpread;
            if (abil is AbilityPanicSpreadDebuf)
                return AbilityType.PanicSpreadDebuf;
            if (abil is AbilityHumility)
                return AbilityType.Humility;
            if (abil is AbilityBump)
                return AbilityType.Bump;
            if (abil is AbilityGiveMyTurn)
                return AbilityType.GiveMyTurn;
            // AllMyStrange is tested before FaithfulServant, the reverse of the factory. As with
            // the other swaps, results differ only if one of the two classes derives from the
            // other.
            if (abil is AbilityAllMyStrange)
                return AbilityType.AllMyStrange;
            if (abil is AbilityFaithfulServant)
                return AbilityType.FaithfulServant;
            if (abil is AbilityYoungFury)
                return AbilityType.YoungFury;
            if (abil is AbilityFirstBlood)
                return AbilityType.FirstBlood;
            if (abil is AbilityThrust)
                return AbilityType.Thrust;
            if (abil is AbilitySkilledWithJari)
                return AbilityType.SkilledWithJari;
            if (abil is AbilityCloseOrder)
                return AbilityType.CloseOrder;
            if (abil is AbilitySuccessfulSolution)
                return AbilityType.SuccessfulSolution;
            if (abil is AbilitySuccessfulSolutionBuff)
                return AbilityType.SuccessfulSolutionBuff;
            if (abil is AbilityPointBlankShot)
                return AbilityType.PointBlankShot;
            if (abil is AbilityQuickReply)
                return AbilityType.QuickReply;
            // Dummy is tested before HealOnTurnStart here, reversing the factory order; this only
            // affects which test runs first.
            if (abil is AbilityDummy)
                return AbilityType.Dummy;
            if (abil is AbilityHealOnTurnStart)
                return AbilityType.HealOnTurnStart;
            if (abil is AbilityJumpForward)
                return AbilityType.JumpForward;
            if (abil is AbilityNodatySwing)
                return AbilityType.NodatySwing;
            if (abil is AbilityIndicativeShot)
                return AbilityType.IndicativeShot;
            if (abil is AbilityMasterShot)
                return AbilityType.MasterShot;
            if (abil is AbilityMoralMark)
                return AbilityType.MoralMark;
            if (abil is AbilityMoralMarkBuff)
                return AbilityType.MoralMarkBuff;
            if (abil is AbilityDreamer)
                return AbilityType.Dreamer;
            if (abil is AbilityIntimidation)
                return AbilityType.Intimidation;
            if (abil is AbilityIntimidationDebuff)
                return AbilityType.IntimidationDebuff;
            if (abil is AbilityExponentialAttack)
                return AbilityType.ExponentialAttack;
            if (abil is AbilityExponentialAttackBuff)
                return AbilityType.ExponentialAttackBuff;
            if (abil is AbilityClearMind)
                return AbilityType.ClearMind;
            if (abil is AbilityDivineWind)
                return AbilityType.DivineWind;
            if (abil is AbilityMainEnemy)
                return AbilityType.MainEnemy;
            if (abil is AbilityMainEnemyDebuff)
                return AbilityType.MainEnemyDebuff;
            if (abil is AbilityMainEnemyBuff)
                return AbilityType.MainEnemyBuff;
            if (abil is AbilityConcentration)
                return AbilityType.Concentration;
            if (abil is AbilityConcentrationBuff)
                return AbilityType.ConcentrationBuff;
            if (abil is AbilityConcentrationDebuff)
                return AbilityType.ConcentrationDebuff;
            if (abil is AbilityNoRetaliation)
                return AbilityType.NoRetaliation;
            if (abil is AbilityNoRetaliationBuff)
                return AbilityType.NoRetaliationBuff;
            if (abil is AbilityNoRetaliationDebuff)
                return AbilityType.NoRetaliationDebuff;
            if (abil is AbilityBondsOfHospitality)
                return AbilityType.BondsOfHospitality;
            if (abil is AbilityBondsOfHospitalityDebuff)
                return AbilityType.BondsOfHospitalityDebuff;
            if (abil is AbilityPureIntent)
                return AbilityType.PureIntent;
            if (abil is AbilityPureIntentBuff)
                return AbilityType.PureIntentBuff;
            if (abil is AbilityHereAndNow)
                return AbilityType.HereAndNow;
            if (abil is AbilityThuggishTechniques)
                return AbilityType.ThuggishTechniques;
            if (abil is AbilityThuggishTechniquesDebuff)
                return AbilityType.ThuggishTechniquesDebuff;
            if (abil is AbilityRush)
                return AbilityType.Rush;
            if (abil is AbilityLoockout)
                return AbilityType.Loockout;
            if (abil is AbilityAttackFormation)
                return AbilityType.AttackFormation;
            if (abil is AbilityAttackFormationBuff)
                return AbilityType.AttackFormationBuff;
            if (abil is AbilityBarrage)
                return AbilityType.Barrage;
            if (abil is AbilityCover)
                return AbilityType.Cover;
            if (abil is AbilityVeteran)
                return AbilityType.Veteran;
            if (abil is AbilityDash)
                return AbilityType.Dash;
            // The Cover group is split here. Veteran and Dash are tested between AbilityCover and
            // its Buff and Debuff classes, and the Buff comes before the Debuff, unlike the
            // factory.
            if (abil is AbilityCoverBuff)
                return AbilityType.CoverBuff;
            if (abil is AbilityCoverDebuff)
                return AbilityType.CoverDebuff;
            if (abil is AbilityWellSetStrike)
                return AbilityType.WellSetStrike;
            // Uses the class spelling AbilityWellsetshot to return WellSetShot, matching the
            // factory case.
            if (abil is AbilityWellsetshot)
                return AbilityType.WellSetShot;
            if (abil is AbilityPermanentDiceBuff)
                return AbilityType.PermanentDiceBuff;
            // SnakeInGrassDebuf is tested before SnakeInGrass. This is the same
            // more-specific-first order as the AllMove pair, which keeps a subclass, if it is one,
            // from being claimed by its base test.
            if (abil is AbilitySnakeInGrassDebuf)
                return AbilityType.SnakeInGrassDebuf;
            if (abil is AbilitySnakeInGrass)
                return AbilityType.SnakeInGrass;
            if (abil is AbilityCaution)
                return AbilityType.Caution;
            if (abil is AbilityCautionDeBuff)
                return AbilityType.CautionDeBuff;
            if (abil is AbilityKamikaze)
                return AbilityType.Kamikaze;
            if (abil is AbilityKamikazeDebuff)
                return AbilityType.KamikazeDebuff;
            if (abil is AbilityDuck)
                return AbilityType.Duck;
            if (abil is AbilityDuckBuff)
                return AbilityType.DuckBuff;
            if (abil is AbilitySecondSword)
                return AbilityType.SecondSword;
            if (abil is AbilityMySelf)
                return AbilityType.MySelf;
            if (abil is AbilityTasudori)
                return AbilityType.Tasudori;
            if (abil is AbilityStealThrough)
                return AbilityType.StealThrough;
            if (abil is AbilityThreateningThrust)
                return AbilityType.ThreateningThrust;
            if (abil is AbilityWoundBandage)
                return AbilityType.WoundBandage;
            if (abil is AbilityUnderShield)
                return AbilityType.UnderShield;
            if (abil is AbilityUnderShieldMelee)
                return AbilityType.UnderShieldMelee;
            if (abil is AbilityUnderShieldMeleeDebuf)
                return AbilityType.UnderShieldMeleeDebuf;
            if (abil is AbilityShieldBump)
                return AbilityType.ShieldBump;
            // AbilitySheldCover maps back to ShieldCover, with the same spelling as in the
            // factory.
            if (abil is AbilitySheldCover)
                return AbilityType.ShieldCover;
            if (abil is AbilityShieldCoverBuff)
                return AbilityType.ShieldCoverBuff;
            if (abil is AbilityShieldCoverDeBuff)
                return AbilityType.ShieldCoverDeBuff;
            if (abil is AbilityCleave)
                return AbilityType.Cleave;
            if (abil is AbilityIdzanamyGift)
                return AbilityType.IdzanamyGift;
            if (abil is AbilityDiceReroll)
                return AbilityType.DiceReroll;
            if (abil is AbilityOneDiceReroll)
                return AbilityType.OneDiceReroll;
            if (abil is AbilityTwoDiceReroll)
                return AbilityType.TwoDiceReroll;
            if (abil is AbilityTokenHeal)
                return AbilityType.TokenHeal;
            if (abil is AbilityTokenArmor)
                return AbilityType.TokenArmor;
            if (abil is AbilityTokenBoiler)
                return AbilityType.TokenBoiler;
            // Reverse of the TokenMoral case: AbilityTokenGiveMoral returns TokenMoral.
            if (abil is AbilityTokenGiveMoral)
                return AbilityType.TokenMoral;
            if (abil is AbilityHeavyArmor)
                return AbilityType.HeavyArmor;
            if (abil is AbilityHeavyArmorDebuff)
                return AbilityType.HeavyArmorDebuff;
            if (abil is AbilityShotDistance)
                return AbilityType.ShotDistance;
            if (abil is AbilityKillOnMove)
                return AbilityType.KillOnMove;
            // AbilityCantAttackDebuf returns CantAttack, matching the factory case that creates
            // it.
            if (abil is AbilityCantAttackDebuf)
                return AbilityType.CantAttack;
            if (abil is AbilityHadome)
                return AbilityType.Hadome;
            if (abil is AbilityBloodRage)
                return AbilityType.BloodRage;
            if (abil is AbilityNimble)
                return AbilityType.Nimble;
            if (abil is AbilityNimbleDebuf)
                return AbilityType.NimbleDebuf;
            if (abil is AbilityInEye)
                return AbilityType.InEye;
            if (abil is AbilityBeastTrap)
                return AbilityType.BeastTrap;
            // BeastTrapHolder is tested right after BeastTrap, while the factory puts Sacrifice
            // between them. Sacrifice, like PreemptiveStrike, is tested much later in this chain,
            // which only changes how many tests run before it matches.
            if (abil is AbilityBeastTrapHolder)
                return AbilityType.BeastTrapHolder;
            if (abil is AbilityBringToLife)
                return AbilityType.BringToLife;
            if (abil is AbilityLovedByEveryone)
                return AbilityType.LovedByEveryone;
            if (abil is AbilityTornado)
                return AbilityType.Tornado;
            // AbilityTokenHeavySpear returns HeavySpear, mirroring the factory.
            if (abil is AbilityTokenHeavySpear)
                return AbilityType.HeavySpear;
            if (abil is AbilityGrindingWheel)
                return AbilityType.GrindingWheel;
            if (abil is AbilityGrindingWheelBuff)
                return AbilityType.GrindingWheelBuff;
            if (abil is AbilityBlindLightning)
                return AbilityType.BlindLightning;
            if (abil is AbilitySuddenCoward)
                return AbilityType.SuddenCoward;
            if (abil is AbilityPreemptiveStrike)
                return AbilityType.PreemptiveStrike;
            if (abil is AbilitySacrifice)
                return AbilityType.Sacrifice;
            if (abil is AbilityCapture)
                return AbilityType.Capture;
            if (abil is AbilitySwordMaster)
                return AbilityType.SwordMaster;
            if (abil is AbilityYadomyDjutsu)
                return AbilityType.YadomyDjutsu;
            if (abil is AbilityWhirlwind)
                return AbilityType.Whirlwind;
            if (abil is AbilityDancingBlade)
                return AbilityType.DancingBlade;
            if (abil is AbilityExpendable)
                return AbilityType.Expendable;
            if (abil is AbilityInspiration)
                return AbilityType.Inspiration;
            if (abil is AbilityInspirationBuff)
                return AbilityType.InspirationBuff;
            if (abil is AbilityGetOverHere)
                return AbilityType.GetOverHere;
            if (abil is AbilityCallToRevenge)
                return AbilityType.CallToRevenge;
            if (abil is AbilityBlock)
                return AbilityType.Block;
            if (abil is AbilityBlockBuff)
                return AbilityType.BlockBuff;
            if (abil is AbilityRest)
                return AbilityType.Rest;
            if (abil is AbilityPressForward)
                return AbilityType.PressForward;
            if (abil is AbilityCurse)
                return AbilityType.Curse;
            if (abil is AbilityCurseDebuff)
                return AbilityType.CurseDebuff;
            if (abil is AbilityBlast)
                return AbilityType.Blast;
            if (abil is AbilityJugWithSnakes)
                return AbilityType.JugWithSnakes;
            if (abil is AbilityDancingWithWind)
                return AbilityType.DancingWithWind;
            if (abil is AbilityJugSake)
                return AbilityType.JugSake;
            if (abil is AbilityJugSakeDebuff)
                return AbilityType.JugSakeDebuff;
            // Recruit and its Debuff are tested before Enchant and SecretLover, the reverse of
            // their order in the factory.
            if (abil is AbilityRecruit)
                return AbilityType.Recruit;
            if (abil is AbilityRecruitDebuff)
                return AbilityType.RecruitDebuff;
            if (abil is AbilityEnchant)
                return AbilityType.Enchant;
            if (abil is AbilitySecretLover)
                return AbilityType.SecretLover;
            // AbilitySmokeScreen returns SmokeScreenShow; in the smoke pair this is the one case
            // where enum and class names differ.
            if (abil is AbilitySmokeScreen)
                return AbilityType.SmokeScreenShow;
            if (abil is AbilitySmokeScreenBack)
                return AbilityType.SmokeScreenBack;
            if (abil is AbilityStunning)
                return AbilityType.Stunning;
            if (abil is AbilityPiercingVortex)
                return AbilityType.PiercingVortex;
            if (abil is AbilityFineReaction)
                return AbilityType.FineReaction;
            if (abil is AbilityShuriken)
                return AbilityType.Shuriken;
            if (abil is AbilityFukybari)
                return AbilityType.Fukybari;
            if (abil is AbilityPoisonMaster)
                return AbilityType.PoisonMaster;
            if (abil is AbilityPoison)
                return AbilityType.Poison;
            if (abil is AbilityPoisonDebuf)
                return AbilityType.PoisonDebuf;
            if (abil is AbilityKasirigama)
                return AbilityType.Kasirigama;
            if (abil is AbilityLonelyVictim)
                return AbilityType.LonelyVictim;
            if (abil is AbilityBladeOnChain)
                return AbilityType.BladeOnChain;
            // Last test. New classes belong after it, together with their factory case, so that
            // they map back to their own value instead of the default below.
            if (abil is AbilityInEyeFukibary)
                return AbilityType.InEyeFukibary;

            // Default for null and for any Ability subclass without a test above. For example, an
            // instance of a newly added class with no test here comes back as Test. Passing that
            // value to GetAbility would then build an AbilityTest rather than the original class.
            return AbilityType.Test;
        }

        /// <summary>
        /// Answers from the enum value alone, with no instance needed, whether the type belongs to
        /// the fixed set flagged as view-ignored. To check an instance, first convert it with
        /// GetAbilityType. An unmatched instance becomes Test, which is not in the set, so the
        /// answer for it is false.
        /// </summary>
        public static bool IsAbilityViewIgnore(AbilityType abilityType)
        {
            // Only eight values are listed. Every other AbilityType, including values added later,
            // returns false until its label is added to the stacked group.
            switch (abilityType)
            {
                // These labels are stacked with no statements between them, which C# allows, so
                // all eight share the single return true below. Inserting a statement between two
                // labels would require that section to end with its own break or return.
                case AbilityType.Arquebus:
                case AbilityType.Surrounded:
                case AbilityType.OutNumbered:
                case AbilityType.Opportunity:
                case AbilityType.MoveOrShot:
                // LongBow is flagged but ShortBow is not, so membership is decided per value;
                // check each value on its own when extending the set.
                case AbilityType.LongBow:
                case AbilityType.RangeBlockPenalty:
                case AbilityType.MeleePenalty:
                    // Returning from inside the switch ends the method at once, so the final
                    // return is reached only when no label matched.
                    return true;
            }
            // Reached for all values outside the stacked group, including values with no factory
            // case at all, since this method never consults GetNewAbility.
            return false;
        }
    }
}
