/*
 * Reads JSON objects into concrete Ability subclasses for Json.NET by looking at an integer
 * "AbilityType" property and choosing the class that matches it. CanConvert claims Ability and
 * every class derived from it, so any root, property or collection item typed as an ability is
 * routed through ReadJson. ReadJson buffers the whole object into a JObject and switches on the
 * discriminator. It then parses the same JSON text again into the chosen class, using one shared
 * static settings object instead of the caller's serializer. Writing is left to Json.NET's normal
 * handling because CanWrite returns false, so the written form must already carry the AbilityType
 * property for a later read to work.
 */
using System;
using Assets.Logic.LogicBushido.Abilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Assets.Logic.LogicBushido.JsonDotNet.Source
{
    /// <summary>
    /// Holds no instance state, so one instance can serve any number of reads. The switch in
    /// ReadJson is the only mapping from discriminator to class: an enum member or subclass that
    /// has no case there cannot be read back through this converter.
    /// </summary>
    public class AbilityConverter : JsonConverter
    {
        /// <summary>
        /// Json.NET needs a public parameterless constructor when a converter is named by type in a
        /// JsonConverter attribute; it also allows plain construction with new.
        /// </summary>
        public AbilityConverter() { }

        /// <summary>
        /// Built once and shared by every ReadJson call on every instance. Only the
        /// ContractResolver is set, so everything else is Json.NET defaults plus any
        /// JsonConvert.DefaultSettings, which JsonConvert.DeserializeObject merges in. The
        /// converters and options on the serializer passed to ReadJson do not reach the concrete
        /// ability objects. Changing this resolver changes how every case below is filled, not just
        /// one.
        /// </summary>
        private static readonly JsonSerializerSettings SpecifiedSubclassConversion = new JsonSerializerSettings() { ContractResolver = new BaseSpecifiedConcreteClassConverter() };

        /// <summary>
        /// Json.NET calls this for each declared type it is about to read. A true result sends that
        /// value to ReadJson instead of the default object handling.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            // IsSubclassOf is false for the type itself and true for indirect descendants, which
            // is why the equality test is added. Example: typeof(Ability) and typeof(AbilitySwoop)
            // both give true, while typeof(object) gives false. For a List<Ability> the list type
            // itself gives false, but Json.NET then asks about the element type, so each item
            // comes through here.
            return objectType.IsSubclassOf(typeof(Ability)) || objectType == typeof(Ability);
        }

        /// <summary>
        /// Neither objectType nor existingValue is consulted. The discriminator in the data alone
        /// picks the class, and the result is a newly deserialized object rather than existingValue
        /// filled in. If a member is declared as one subclass but its JSON names another, the
        /// returned object has the class the JSON names.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Consumes the entire current object and leaves the reader past its closing brace,
            // which the outer serializer needs so it can go on to the next token. JObject.Load
            // accepts only an object start, so a JSON null or an array at this position throws
            // instead of producing a null ability.
            JObject jsonObject = JObject.Load(reader);

            // The property lookup is by exact, case-sensitive name, so "abilityType" would not
            // match. The value is converted to int: a number works, while an enum name stored as a
            // string, such as "Swoop", cannot be converted and the read fails. Cases compare
            // against the enum's current numeric values, so renumbering or reordering AbilityType
            // members changes which class existing JSON maps to. C# rejects duplicate case
            // constants, so two members sharing a value cannot both appear here.
            switch(jsonObject["AbilityType"].Value<int>())
            {
                // Every case has the same shape. It casts the enum member to int to compare with
                // the discriminator, turns the buffered JObject back into text, and deserializes
                // that text as the matching class. Each ability object is therefore parsed twice.
                // Example: {"AbilityType": n, ...} with n equal to (int)AbilityType.Swoop yields
                // an AbilitySwoop filled from the remaining properties.
                case (int)AbilityType.Swoop:
                    // The discriminator stays in the text handed on, so the concrete class sees
                    // AbilityType too while it is being filled. Whether that class keeps the value
                    // depends on its own contract.
                    return JsonConvert.DeserializeObject<AbilitySwoop>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.RunOver:
                    // An exception thrown inside a nested DeserializeObject call propagates
                    // straight out of ReadJson. Any position it reports refers to the regenerated
                    // text of this one object, not to the original input.
                    return JsonConvert.DeserializeObject<AbilityRunOver>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Test:
                    // Each return ends its case, so control never reaches a later case once a
                    // match is found.
                    return JsonConvert.DeserializeObject<AbilityTest>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.SuddenThrust:
                    return JsonConvert.DeserializeObject<AbilitySuddenThrust>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.SteadyAim:
                    return JsonConvert.DeserializeObject<AbilitySteadyAim>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.MeleePenalty:
                    return JsonConvert.DeserializeObject<AbilityMeleePenalty>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // Every class named in these calls must be constructible by Json.NET under
                // SpecifiedSubclassConversion, or that single case fails while the others keep
                // working.
                case (int)AbilityType.BraveInNumbers:
                    return JsonConvert.DeserializeObject<AbilityBraveInNumbers>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.HiddenDagger:
                    return JsonConvert.DeserializeObject<AbilityHiddenDagger>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.ShortBow:
                    return JsonConvert.DeserializeObject<AbilityShortBow>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.BatteringRam:
                    return JsonConvert.DeserializeObject<AbilityBatteringRam>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.PommelHitDebuf:
                    return JsonConvert.DeserializeObject<AbilityPommelHitDebuf>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.PommelHit:
                    return JsonConvert.DeserializeObject<AbilityPommelHit>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Reckless:
                    return JsonConvert.DeserializeObject<AbilityReckless>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.LongBow:
                    return JsonConvert.DeserializeObject<AbilityLongBow>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.RangeBlockPenalty:
                    return JsonConvert.DeserializeObject<AbilityRangeBlockPenalty>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.IgnoreControlZone:
                    return JsonConvert.DeserializeObject<AbilityIgnoreControlZone>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.BreakThrough:
                    return JsonConvert.DeserializeObject<AbilityBreakThrough>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Confusion:
                    return JsonConvert.DeserializeObject<AbilityConfusion>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // A debuff variant has its own discriminator value and its own class, so saved
                // data restores it as that class and not as its parent ability.
                case (int)AbilityType.ConfusionDebuf:
                    return JsonConvert.DeserializeObject<AbilityConfusionDebuf>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // The class read for this member does not share the enum member's word order. Find
                // the class for a value by its case here, not by guessing from the enum name.
                case (int)AbilityType.DubbleMoral:
                    return JsonConvert.DeserializeObject<AbilityMoralDubble>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.CrutialAttack:
                    return JsonConvert.DeserializeObject<AbilityCrutialAttack>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.StraightShot:
                    return JsonConvert.DeserializeObject<AbilityStraightShot>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.MarksMan:
                    return JsonConvert.DeserializeObject<AbilityMarksMan>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Arquebus:
                    return JsonConvert.DeserializeObject<AbilityArquebus>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.AllMove:
                    return JsonConvert.DeserializeObject<AbilityAllMove>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.AllMoveBuff:
                    return JsonConvert.DeserializeObject<AbilityAllMoveBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.JustScratch:
                    return JsonConvert.DeserializeObject<AbilityJustScratch>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Surrounded:
                    return JsonConvert.DeserializeObject<AbilitySurrounded>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.OutNumbered:
                    return JsonConvert.DeserializeObject<AbilityOutNumbered>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Opportunity:
                    return JsonConvert.DeserializeObject<AbilityOpportunity>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.MoveOrShot:
                    return JsonConvert.DeserializeObject<AbilityMoveOrShot>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.MakeMeleeDebuf:
                    return JsonConvert.DeserializeObject<AbilityMakeMeleeDebuf>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // As with every case, the returned object's runtime type is the class named in
                // this call. Code that casts the result must expect that exact class.
                case (int)AbilityType.HandOfDestiny:
                    return JsonConvert.DeserializeObject<AbilityHandOfDestiny>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.WeWin:
                    return JsonConvert.DeserializeObject<AbilityWeWin>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.WeLose:
                    return JsonConvert.DeserializeObject<AbilityWeLose>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Ricochet:
                    return JsonConvert.DeserializeObject<AbilityRicochet>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.BluntAttack:
                    return JsonConvert.DeserializeObject<AbilityBluntAttack>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Winded:
                    return JsonConvert.DeserializeObject<AbilityWinded>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.RageSwing:
                    return JsonConvert.DeserializeObject<AbilityRageSwing>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.LightFeet:
                    return JsonConvert.DeserializeObject<AbilityLightFeet>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Bonebreaker:
                    return JsonConvert.DeserializeObject<AbilityBonebreaker>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Taunt:
                    return JsonConvert.DeserializeObject<AbilityTaunt>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.TauntDebuf:
                    return JsonConvert.DeserializeObject<AbilityTauntDebuf>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.BiggerTarget:
                    return JsonConvert.DeserializeObject<AbilityBiggerTarget>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.BiggerTargetBuff:
                    return JsonConvert.DeserializeObject<AbilityBiggerTargetBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Cautious:
                    return JsonConvert.DeserializeObject<AbilityCautious>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.EasyTarget:
                    return JsonConvert.DeserializeObject<AbilityEasyTarget>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.LastLunge:
                    return JsonConvert.DeserializeObject<AbilityLastLunge>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.AgressiveThrust:
                    return JsonConvert.DeserializeObject<AbilityAgressiveThrust>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.KaminariStrike:
                    return JsonConvert.DeserializeObject<AbilityKaminariStrike>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.KnownWarrior:
                    return JsonConvert.DeserializeObject<AbilityKnownWarrior>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.SandSplash:
                    return JsonConvert.DeserializeObject<AbilitySandSplash>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.FlawlessSway:
                    return JsonConvert.DeserializeObject<AbilityFlawlessSway>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.RightChoice:
                    return JsonConvert.DeserializeObject<AbilityRightChoice>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.DefensiveStance:
                    return JsonConvert.DeserializeObject<AbilityDefensiveStance>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.StealthilyKick:
                    return JsonConvert.DeserializeObject<AbilityStealthilyKick>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Marauder:
                    return JsonConvert.DeserializeObject<AbilityMarauder>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Thief:
                    return JsonConvert.DeserializeObject<AbilityThief>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.PitchforkPoke:
                    return JsonConvert.DeserializeObject<AbilityPitchforkPoke>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.LaijutsuThrust:
                    return JsonConvert.DeserializeObject<AbilityLaijutsuThrust>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.AvoidDeath:
                    return JsonConvert.DeserializeObject<AbilityAvoidDeath>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.ComeCloser:
                    return JsonConvert.DeserializeObject<AbilityComeCloser>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Kasira:
                    return JsonConvert.DeserializeObject<AbilityKasira>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.StrikeOfVengeance:
                    return JsonConvert.DeserializeObject<AbilityStrikeOfVengeance>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.LeadsAttack:
                    return JsonConvert.DeserializeObject<AbilityLeadsAttack>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Affront:
                    return JsonConvert.DeserializeObject<AbilityAffront>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Provocation:
                    return JsonConvert.DeserializeObject<AbilityProvocation>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.PanicSpread:
                    return JsonConvert.DeserializeObject<AbilityPanicSpread>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.PanicSpreadDebuf:
                    return JsonConvert.DeserializeObject<AbilityPanicSpreadDebuf>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Humility:
                    return JsonConvert.DeserializeObject<AbilityHumility>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Bump:
                    return JsonConvert.DeserializeObject<AbilityBump>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.FaithfulServant:
                    return JsonConvert.DeserializeObject<AbilityFaithfulServant>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.GiveMyTurn:
                    return JsonConvert.DeserializeObject<AbilityGiveMyTurn>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.AllMyStrange:
                    return JsonConvert.DeserializeObject<AbilityAllMyStrange>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.YoungFury:
                    return JsonConvert.DeserializeObject<AbilityYoungFury>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.FirstBlood:
                    return JsonConvert.DeserializeObject<AbilityFirstBlood>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Thrust:
                    return JsonConvert.DeserializeObject<AbilityThrust>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.SkilledWithJari:
                    return JsonConvert.DeserializeObject<AbilitySkilledWithJari>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.CloseOrder:
                    return JsonConvert.DeserializeObject<AbilityCloseOrder>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.SuccessfulSolution:
                    return JsonConvert.DeserializeObject<AbilitySuccessfulSolution>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.SuccessfulSolutionBuff:
                    return JsonConvert.DeserializeObject<AbilitySuccessfulSolutionBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.PointBlankShot:
                    return JsonConvert.DeserializeObject<AbilityPointBlankShot>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.QuickReply:
                    return JsonConvert.DeserializeObject<AbilityQuickReply>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // This member is mapped like any other, so JSON carrying its value produces an
                // object of the class named below.
                case (int)AbilityType.Dummy:
                    return JsonConvert.DeserializeObject<AbilityDummy>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.HealOnTurnStart:
                    return JsonConvert.DeserializeObject<AbilityHealOnTurnStart>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.JumpForward:
                    return JsonConvert.DeserializeObject<AbilityJumpForward>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.NodatySwing:
                    return JsonConvert.DeserializeObject<AbilityNodatySwing>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.IndicativeShot:
                    return JsonConvert.DeserializeObject<AbilityIndicativeShot>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.MasterShot:
                    return JsonConvert.DeserializeObject<AbilityMasterShot>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.MoralMark:
                    return JsonConvert.DeserializeObject<AbilityMoralMark>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.MoralMarkBuff:
                    return JsonConvert.DeserializeObject<AbilityMoralMarkBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Dreamer:
                    return JsonConvert.DeserializeObject<AbilityDreamer>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Intimidation:
                    return JsonConvert.DeserializeObject<AbilityIntimidation>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.IntimidationDebuff:
                    return JsonConvert.DeserializeObject<AbilityIntimidationDebuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.ExponentialAttack:
                    return JsonConvert.DeserializeObject<AbilityExponentialAttack>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.ExponentialAttackBuff:
                    return JsonConvert.DeserializeObject<AbilityExponentialAttackBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.ClearMind:
                    return JsonConvert.DeserializeObject<AbilityClearMind>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.DivineWind:
                    return JsonConvert.DeserializeObject<AbilityDivineWind>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.MainEnemy:
                    return JsonConvert.DeserializeObject<AbilityMainEnemy>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // Three related members each have their own value and their own class. Adding
                // another variant needs both a new enum member and a new case.
                case (int)AbilityType.MainEnemyDebuff:
                    return JsonConvert.DeserializeObject<AbilityMainEnemyDebuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.MainEnemyBuff:
                    return JsonConvert.DeserializeObject<AbilityMainEnemyBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Concentration:
                    return JsonConvert.DeserializeObject<AbilityConcentration>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.ConcentrationBuff:
                    return JsonConvert.DeserializeObject<AbilityConcentrationBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.ConcentrationDebuff:
                    return JsonConvert.DeserializeObject<AbilityConcentrationDebuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.NoRetaliation:
                    return JsonConvert.DeserializeObject<AbilityNoRetaliation>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.NoRetaliationBuff:
                    return JsonConvert.DeserializeObject<AbilityNoRetaliationBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.NoRetaliationDebuff:
                    return JsonConvert.DeserializeObject<AbilityNoRetaliationDebuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.BondsOfHospitality:
                    return JsonConvert.DeserializeObject<AbilityBondsOfHospitality>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.BondsOfHospitalityDebuff:
                    return JsonConvert.DeserializeObject<AbilityBondsOfHospitalityDebuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.PureIntent:
                    return JsonConvert.DeserializeObject<AbilityPureIntent>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.PureIntentBuff:
                    return JsonConvert.DeserializeObject<AbilityPureIntentBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.HereAndNow:
                    return JsonConvert.DeserializeObject<AbilityHereAndNow>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.ThuggishTechniques:
                    return JsonConvert.DeserializeObject<AbilityThuggishTechniques>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.ThuggishTechniquesDebuff:
                    return JsonConvert.DeserializeObject<AbilityThuggishTechniquesDebuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Rush:
                    return JsonConvert.DeserializeObject<AbilityRush>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Loockout:
                    return JsonConvert.DeserializeObject<AbilityLoockout>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.AttackFormation:
                    return JsonConvert.DeserializeObject<AbilityAttackFormation>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.AttackFormationBuff:
                    return JsonConvert.DeserializeObject<AbilityAttackFormationBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Barrage:
                    return JsonConvert.DeserializeObject<AbilityBarrage>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Cover:
                    return JsonConvert.DeserializeObject<AbilityCover>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // This case sits between two related members, but case order has no effect: the
                // switch matches by value, so new cases can go anywhere.
                case (int)AbilityType.Veteran:
                    return JsonConvert.DeserializeObject<AbilityVeteran>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.CoverBuff:
                    return JsonConvert.DeserializeObject<AbilityCoverBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Dash:
                    return JsonConvert.DeserializeObject<AbilityDash>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.CoverDebuff:
                    return JsonConvert.DeserializeObject<AbilityCoverDebuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.WellSetStrike:
                    return JsonConvert.DeserializeObject<AbilityWellSetStrike>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // The class name's casing differs from the enum member's. Both identifiers must be
                // written exactly as declared.
                case (int)AbilityType.WellSetShot:
                    return JsonConvert.DeserializeObject<AbilityWellsetshot>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.PermanentDiceBuff:
                    return JsonConvert.DeserializeObject<AbilityPermanentDiceBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.SnakeInGrass:
                    return JsonConvert.DeserializeObject<AbilitySnakeInGrass>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.SnakeInGrassDebuf:
                    return JsonConvert.DeserializeObject<AbilitySnakeInGrassDebuf>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Caution:
                    return JsonConvert.DeserializeObject<AbilityCaution>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // Suffix spelling varies across members and classes (Debuf, Debuff, DeBuff). Each
                // case must use the exact identifier of its enum member and of its class.
                case (int)AbilityType.CautionDeBuff:
                    return JsonConvert.DeserializeObject<AbilityCautionDeBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Kamikaze:
                    return JsonConvert.DeserializeObject<AbilityKamikaze>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.KamikazeDebuff:
                    return JsonConvert.DeserializeObject<AbilityKamikazeDebuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Duck:
                    return JsonConvert.DeserializeObject<AbilityDuck>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.DuckBuff:
                    return JsonConvert.DeserializeObject<AbilityDuckBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.SecondSword:
                    return JsonConvert.DeserializeObject<AbilitySecondSword>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.MySelf:
                    return JsonConvert.DeserializeObject<AbilityMySelf>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Tasudori:
                    return JsonConvert.DeserializeObject<AbilityTasudori>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.StealThrough:
                    return JsonConvert.DeserializeObject<AbilityStealThrough>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.ThreateningThrust:
                    return JsonConvert.DeserializeObject<AbilityThreateningThrust>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.WoundBandage:
                    return JsonConvert.DeserializeObject<AbilityWoundBandage>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.UnderShield:
                    return JsonConvert.DeserializeObject<AbilityUnderShield>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.UnderShieldMelee:
                    return JsonConvert.DeserializeObject<AbilityUnderShieldMelee>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.UnderShieldMeleeDebuf:
                    return JsonConvert.DeserializeObject<AbilityUnderShieldMeleeDebuf>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.ShieldBump:
                    return JsonConvert.DeserializeObject<AbilityShieldBump>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // The enum member and the class it maps to are spelled differently, so a search by
                // one name will not find the other.
                case (int)AbilityType.ShieldCover:
                    return JsonConvert.DeserializeObject<AbilitySheldCover>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.ShieldCoverBuff:
                    return JsonConvert.DeserializeObject<AbilityShieldCoverBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.ShieldCoverDeBuff:
                    return JsonConvert.DeserializeObject<AbilityShieldCoverDeBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Cleave:
                    return JsonConvert.DeserializeObject<AbilityCleave>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.IdzanamyGift:
                    return JsonConvert.DeserializeObject<AbilityIdzanamyGift>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // The three reroll members are separate values with separate classes. A saved
                // value for one never produces either of the other two.
                case (int)AbilityType.DiceReroll:
                    return JsonConvert.DeserializeObject<AbilityDiceReroll>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.OneDiceReroll:
                    return JsonConvert.DeserializeObject<AbilityOneDiceReroll>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.TwoDiceReroll:
                    return JsonConvert.DeserializeObject<AbilityTwoDiceReroll>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.TokenHeal:
                    return JsonConvert.DeserializeObject<AbilityTokenHeal>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.TokenArmor:
                    return JsonConvert.DeserializeObject<AbilityTokenArmor>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.TokenBoiler:
                    return JsonConvert.DeserializeObject<AbilityTokenBoiler>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // The class read for this member carries an extra word its enum member lacks.
                case (int)AbilityType.TokenMoral:
                    return JsonConvert.DeserializeObject<AbilityTokenGiveMoral>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.HeavyArmor:
                    return JsonConvert.DeserializeObject<AbilityHeavyArmor>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.HeavyArmorDebuff:
                    return JsonConvert.DeserializeObject<AbilityHeavyArmorDebuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.ShotDistance:
                    return JsonConvert.DeserializeObject<AbilityShotDistance>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.KillOnMove:
                    return JsonConvert.DeserializeObject<AbilityKillOnMove>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // The class for this member is named as a debuff even though the enum member is
                // not. The mapping is defined only by this case.
                case (int)AbilityType.CantAttack:
                    return JsonConvert.DeserializeObject<AbilityCantAttackDebuf>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Hadome:
                    return JsonConvert.DeserializeObject<AbilityHadome>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.BloodRage:
                    return JsonConvert.DeserializeObject<AbilityBloodRage>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.InEye:
                    return JsonConvert.DeserializeObject<AbilityInEye>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Nimble:
                    return JsonConvert.DeserializeObject<AbilityNimble>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.NimbleDebuf:
                    return JsonConvert.DeserializeObject<AbilityNimbleDebuf>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Sacrifice:
                    return JsonConvert.DeserializeObject<AbilitySacrifice>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.BeastTrap:
                    return JsonConvert.DeserializeObject<AbilityBeastTrap>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // The holder member maps to its own class, distinct from the class read for the
                // member just above.
                case (int)AbilityType.BeastTrapHolder:
                    return JsonConvert.DeserializeObject<AbilityBeastTrapHolder>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.PreemptiveStrike:
                    return JsonConvert.DeserializeObject<AbilityPreemptiveStrike>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.BringToLife:
                    return JsonConvert.DeserializeObject<AbilityBringToLife>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.SuddenCoward:
                    return JsonConvert.DeserializeObject<AbilitySuddenCoward>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.LovedByEveryone:
                    return JsonConvert.DeserializeObject<AbilityLovedByEveryone>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Tornado:
                    return JsonConvert.DeserializeObject<AbilityTornado>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.BlindLightning:
                    return JsonConvert.DeserializeObject<AbilityBlindLightning>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // The class for this member adds a word that the enum name does not have.
                case (int)AbilityType.HeavySpear:
                    return JsonConvert.DeserializeObject<AbilityTokenHeavySpear>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.GrindingWheel:
                    return JsonConvert.DeserializeObject<AbilityGrindingWheel>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.GrindingWheelBuff:
                    return JsonConvert.DeserializeObject<AbilityGrindingWheelBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Capture:
                    return JsonConvert.DeserializeObject<AbilityCapture>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.SwordMaster:
                    return JsonConvert.DeserializeObject<AbilitySwordMaster>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.YadomyDjutsu:
                    return JsonConvert.DeserializeObject<AbilityYadomyDjutsu>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.DancingBlade:
                    return JsonConvert.DeserializeObject<AbilityDancingBlade>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Whirlwind:
                    return JsonConvert.DeserializeObject<AbilityWhirlwind>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Expendable:
                    return JsonConvert.DeserializeObject<AbilityExpendable>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Inspiration:
                    return JsonConvert.DeserializeObject<AbilityInspiration>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.InspirationBuff:
                    return JsonConvert.DeserializeObject<AbilityInspirationBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.GetOverHere:
                    return JsonConvert.DeserializeObject<AbilityGetOverHere>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.CallToRevenge:
                    return JsonConvert.DeserializeObject<AbilityCallToRevenge>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Block:
                    return JsonConvert.DeserializeObject<AbilityBlock>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.BlockBuff:
                    return JsonConvert.DeserializeObject<AbilityBlockBuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Rest:
                    return JsonConvert.DeserializeObject<AbilityRest>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.PressForward:
                    return JsonConvert.DeserializeObject<AbilityPressForward>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Curse:
                    return JsonConvert.DeserializeObject<AbilityCurse>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.CurseDebuff:
                    return JsonConvert.DeserializeObject<AbilityCurseDebuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Blast:
                    return JsonConvert.DeserializeObject<AbilityBlast>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.JugWithSnakes:
                    return JsonConvert.DeserializeObject<AbilityJugWithSnakes>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.DancingWithWind:
                    return JsonConvert.DeserializeObject<AbilityDancingWithWind>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.JugSake:
                    return JsonConvert.DeserializeObject<AbilityJugSake>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.JugSakeDebuff:
                    return JsonConvert.DeserializeObject<AbilityJugSakeDebuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Recruit:
                    return JsonConvert.DeserializeObject<AbilityRecruit>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.RecruitDebuff:
                    return JsonConvert.DeserializeObject<AbilityRecruitDebuff>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Enchant:
                    return JsonConvert.DeserializeObject<AbilityEnchant>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.SecretLover:
                    return JsonConvert.DeserializeObject<AbilitySecretLover>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // Of the two smoke screen members, only the second maps to a class sharing its
                // full name. The first maps to the shorter class name.
                case (int)AbilityType.SmokeScreenShow:
                    return JsonConvert.DeserializeObject<AbilitySmokeScreen>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.SmokeScreenBack:
                    return JsonConvert.DeserializeObject<AbilitySmokeScreenBack>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Stunning:
                    return JsonConvert.DeserializeObject<AbilityStunning>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.PiercingVortex:
                    return JsonConvert.DeserializeObject<AbilityPiercingVortex>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.FineReaction:
                    return JsonConvert.DeserializeObject<AbilityFineReaction>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Shuriken:
                    return JsonConvert.DeserializeObject<AbilityShuriken>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Fukybari:
                    return JsonConvert.DeserializeObject<AbilityFukybari>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.PoisonMaster:
                    return JsonConvert.DeserializeObject<AbilityPoisonMaster>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Poison:
                    return JsonConvert.DeserializeObject<AbilityPoison>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.PoisonDebuf:
                    return JsonConvert.DeserializeObject<AbilityPoisonDebuf>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.Kasirigama:
                    return JsonConvert.DeserializeObject<AbilityKasirigama>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.LonelyVictim:
                    return JsonConvert.DeserializeObject<AbilityLonelyVictim>(jsonObject.ToString(), SpecifiedSubclassConversion);
                case (int)AbilityType.BladeOnChain:
                    return JsonConvert.DeserializeObject<AbilityBladeOnChain>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // The last explicit mapping. Any discriminator value not matched above falls
                // through to the default branch.
                case (int)AbilityType.InEyeFukibary:
                    return JsonConvert.DeserializeObject<AbilityInEyeFukibary>(jsonObject.ToString(), SpecifiedSubclassConversion);
                // Any value with no case, including an AbilityType member that has not been added
                // here, throws a bare Exception with no message. That stops the read of the whole
                // enclosing document, not just this ability.
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Json.NET checks this before writing. A false result makes it skip this converter and
        /// serialize abilities through their normal contracts.
        /// </summary>
        public override bool CanWrite
        {
            get { return false; }
        }

        /// <summary>
        /// Must be overridden because JsonConverter declares WriteJson abstract. The serializer
        /// does not route writes here while CanWrite is false.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // If called directly, serializes the value with the serializer it is given, under that
            // serializer's own settings.
            serializer.Serialize(writer, value);
        }
    }
}
