/*
 * Turns an animation type plus up to four loosely typed parameters into a new IAnimation object,
 * which exposes Play and IsComplete. GetAnimation is a single switch on AnimationType. Each case
 * reads the parameters it needs in a fixed positional order and passes them to one animation
 * constructor. A parameter is read either by a direct cast (mostly to string) or through the
 * DeSerialize extension with a target type. The factory holds no state, so every call builds a
 * fresh object and calls can come in any order. Types without a case produce null.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.GetterData;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Data;
using Map = Assets.Logic.LogicBushido.Map;
using BuffView = Assets.Logic.LogicBushido.BuffView;
using MapTokens = Assets.Logic.LogicBushido.MapTokens;
using CampaignData = Assets.Logic.LogicBushido.Data.CampaignData;

namespace Assets.Scripts.Common.UnitAnimation
{
    /// <summary>
    /// Implements IAnimationFactory. GetAnimation is virtual, so a subclass can override it to
    /// handle extra types or replace single cases, and call the base version for the rest.
    /// </summary>
    public class AnimationFactory : IAnimationFactory
    {
        /// <summary>
        /// The constructor does nothing and there are no fields, so the result of GetAnimation
        /// depends only on its arguments.
        /// </summary>
        public AnimationFactory()
        {
        }

        /// <summary>
        /// param1 to param4 are positional: each case below fixes their meaning and expected type,
        /// and callers must supply them in that order. Trailing parameters default to null, which
        /// is harmless for cases that ignore them. A case that casts a null object to string passes
        /// null on, but unboxing null into bool, as LevelUp does with param2, throws
        /// NullReferenceException. A direct cast of a value of the wrong type throws
        /// InvalidCastException.
        /// </summary>
        public virtual IAnimation GetAnimation(AnimationType type, object param1, object param2 = null, object param3 = null, object param4 = null)
        {
            // Only the listed types are handled; any other value falls out of the switch to the
            // null return at the end.
            switch (type)
            {
                case AnimationType.BatteringRamParry:
                    // Both battering-ram cases take the same pair plus a hex in param2, and differ
                    // only in the class they build.
                    return new BatteringRamParryAnimation(param1.DeSerialize<Pair<string, string>>(),
                        param2.DeSerialize<Map.Hex>());
                case AnimationType.BatteringRamTakeDamage:
                    return new BatteringRamTakeDamageAnimation(param1.DeSerialize<Pair<string, string>>(),
                        param2.DeSerialize<Map.Hex>());
                case AnimationType.CurrentDirectionMove:
                    // CurrentDirectionMove, Move and RamMove all read one pair of string and hex
                    // from param1; only the constructed class differs.
                    return new CurrentDirectionMoveAnimation(
                        param1.DeSerialize<Pair<string, Map.Hex>>());
                case AnimationType.DiceDrop:
                    // param3 is the only parameter in this switch checked for null before use.
                    // DiceDrop called with two parameters passes 0 as the third argument. With
                    // param3 present it is read as an int, so a caller passing 2 gets 2.
                    return new DiceDropAnimation(param1.DeSerialize<Pair<string, string>>(), param2.DeSerialize<Dice>(),
                        param3 != null ? param3.DeSerialize<int>() : 0);
                case AnimationType.DieUnit:
                    // The single-string cases cast param1 directly rather than through
                    // DeSerialize, so param1 must already be a string or null.
                    return new DieUnitAnimation((string) param1);
                case AnimationType.EndRoundNo:
                    return new EndRoundNoAnimation((string) param1);
                case AnimationType.EndUnitMove:
                    return new EndUnitMoveAnimation((string)param1);
                case AnimationType.FlyText:
                    // FlyText needs all four parameters, in this order: an int, a hex, an
                    // ImageTypeE and a float.
                    return new FlyTextAnimation(param1.DeSerialize<int>(), param2.DeSerialize<Map.Hex>(),
                        param3.DeSerialize<ImageTypeE>(), param4.DeSerialize<float>());
                case AnimationType.Hail:
                    return new HailAnimation((string) param1);
                case AnimationType.IdleUnit:
                    return new IdleUnitAnimation((string)param1);
                case AnimationType.Move:
                    return new MoveAnimation(param1.DeSerialize<Pair<string, Map.Hex>>());
                case AnimationType.MoveCameraToUnit:
                    // param2 is read through DeSerialize as a bool here, unlike LevelUp, which
                    // unboxes its bool directly.
                    return new MoveCameraToUnitAnimation((string)param1, param2.DeSerialize<bool>());
                case AnimationType.MoveCameraToHex:
                    return new MoveCameraToHexAnimation(param1.DeSerialize<Map.Hex>());
                case AnimationType.ParryAbility:
                    // The ability variants take an AttackType after the pair; ParryAbility and
                    // SuccessKickAbility also take a hex as param3.
                    return new ParryAbilityAnimation(param1.DeSerialize<Pair<string, string>>(),
                        param2.DeSerialize<AttackType>(), param3.DeSerialize<Map.Hex>());
                case AnimationType.Parry:
                    return new ParryAnimation(param1.DeSerialize<Pair<string, string>>());
                case AnimationType.RamMove:
                    return new RamMoveAnimation(param1.DeSerialize<Pair<string, Map.Hex>>());
                case AnimationType.ShootAbility:
                    return new ShootAbilityAnimation(param1.DeSerialize<Pair<string, string>>(),
                        param2.DeSerialize<AttackType>());
                case AnimationType.ShootAbilityParry:
                    // The shoot-parry types build classes named AnimationShotAbilityParry and
                    // AnimationShotParry, which are spelled differently from the enum values.
                    return new AnimationShotAbilityParry(param1.DeSerialize<Pair<string, string>>(),
                        param2.DeSerialize<AttackType>());
                case AnimationType.ShootAbilityMiss:
                    // The miss cases take a single string from param1 instead of a pair, followed
                    // by a hex.
                    return new ShootAbilityMissAnimation((string) param1, param2.DeSerialize<Map.Hex>(),
                        param3.DeSerialize<AttackType>());
                case AnimationType.Shoot:
                    return new ShootAnimation(param1.DeSerialize<Pair<string, string>>());
                case AnimationType.ShootParry:
                    return new AnimationShotParry(param1.DeSerialize<Pair<string, string>>());
                case AnimationType.ShootMiss:
                    return new ShootMissAnimation((string) param1, param2.DeSerialize<Map.Hex>());
                case AnimationType.StartBatteringRam:
                    return new StartBatteringRamAnimation((string) param1);
                case AnimationType.SuccessKickAbility:
                    return new SuccessKickAbilityAnimation(param1.DeSerialize<Pair<string, string>>(),
                        param2.DeSerialize<AttackType>(), param3.DeSerialize<Map.Hex>());
                case AnimationType.SuccessKick:
                    return new SuccessKickAnimation(param1.DeSerialize<Pair<string, string>>());
                case AnimationType.TakeDamage:
                    return new TakeDamageAnimation(param1.DeSerialize<Pair<string, string>>());
                case AnimationType.UnitShowDialog:
                    // UnitShowDialog and ShowDialogOnAnimator share the same layout of two cast
                    // strings and a float; only the class differs.
                    return new UnitShowDialogAnimation((string) param1, (string) param2, param3.DeSerialize<float>());
                case AnimationType.ShowDialogOnAnimator:
                    return new ShowDialogOnAnimatorAnimation((string) param1, (string) param2,
                        param3.DeSerialize<float>());
                case AnimationType.PlayAnimationOnAnimator:
                    return new PlayAnimationOnAnimatorAnimation((string) param1, (string) param2);
                case AnimationType.UnPauseGame:
                    return new UnPauseGameAnimation();
                case AnimationType.ParryKick:
                    return new ParryKickAnimation(param1.DeSerialize<Pair<string, string>>());
                case AnimationType.MultipleTargetKickAnimation:
                    // The additional targets arrive as a list of strings in param3, after the pair
                    // and the attack type.
                    return new MultipleTargetKickAnimation(param1.DeSerialize<Pair<string, string>>(),
                        param2.DeSerialize<AttackType>(), param3.DeSerialize<List<string>>());
                case AnimationType.ShowNewRound:
                    return new ShowNewRound();
                case AnimationType.ShowAvailableMoveAnimation:
                    return new ShowAvailableMoveAnimation();
                case AnimationType.HideAvaliableMove:
                    return new AnimationHideAvaliableMove();
                    // Several types build classes whose names don't match the enum value. For
                    // example, StartNewTurn builds NewTurnNoAnimation and BoilerHexes builds
                    // AnimationSmokeHexes, so search by the enum value when tracing a type.
                    case AnimationType.StartNewTurn:
                    return new NewTurnNoAnimation();
                case AnimationType.EnemyCard:
                    return new EnemyPlayCardAnimation(param1.DeSerialize<Card>());
                // MyCard ignores all parameters and builds a BlankAnimation, while EnemyCard reads
                // a Card from param1.
                case AnimationType.MyCard:
                    return new BlankAnimation();
                case AnimationType.CompleteQuestWindow:
                    return new ShowDailyQuestCompleteAnimation((string)param1);
                case AnimationType.QuestWindow:
                    return new ShowDailyQuestAnimation();
                case AnimationType.GuideBookOpen:
                    return new GuideBookOpenAnimation(param1.DeSerialize<int>());
                case AnimationType.ShowFinishBattleWindow:
                    // Two DeSerialize results are combined: EndBattleData from param1 and a list
                    // of strings from param2.
                    return new ShowFinishBattleWindowAnimation(
                        param1.DeSerialize<EndBattleData>(),
                        param2.DeSerialize<List<string>>());
                    case AnimationType.ShowCutScene:
                    // param1 is cast straight to MissionScene, so it must already be that type
                    // rather than something DeSerialize would convert.
                    return new ShowCutSceneAnimation(
                        (CampaignData.MissionScene) param1);
                case AnimationType.EndCampaignMap:
                    return new EndCampaignMap();
                case AnimationType.LevelUp:
                    // param2 is unboxed directly to bool, so it must be a boxed bool; null or any
                    // other type throws here.
                    return new LevelUpAnimation(param1.DeSerialize<EndBattleData>(), (bool)param2);
                case AnimationType.RankUp:
                    return new RankUpAnimation(param1.DeSerialize<Rating>());
                case AnimationType.EndBattle:
                    return new EndBattleNoAnimation();
                case AnimationType.StartNewRound:
                    return new StartNewRoundAnimation();
                case AnimationType.ReRollCard:
                    return new ReRollCardAnimation();
                case AnimationType.UpdateUnitView:
                    return new AnimationUpdateUnitView((string) param1);
                case AnimationType.RemoveAnimatorFromScene:
                    return new AnimationRemoveAnimatorFromScene((string) param1);
                case AnimationType.RemoveUnitFromMap:
                    return new AnimationRemoveUnitFromMap((string) param1);
                case AnimationType.DeleteUnitFromQueue:
                    return new AnimationDeleteUnitFromQueue((string) param1);
                case AnimationType.UpdateHand:
                    return new AnimationUpdateHand();
                case AnimationType.SetupUnitAnimation:
                    return new SetUpUnitAnimation();
                case AnimationType.AddUnitToMap:
                    return new AnimationAddUnitToMap(param1.DeSerialize<UnitAdderData>());
                case AnimationType.MoveUnitCampaign:
                    return new AnimationMoveUnitCampaign((string)param1, param2.DeSerialize<Map.Hex>());
                case AnimationType.AddAnimatorToScene:
                    return new AnimationAddAnimatorToScene((string)param1, param2.DeSerialize<Map.Hex>());
                case AnimationType.ChangeUnitViewDirection:
                    return new AnimationChangeUnitViewDirection((string)param1, param2.DeSerialize<int>());
                case AnimationType.HailMany:
                    // HailMany takes a list of strings where Hail takes one cast string.
                    return new HailUnitsAnimation((param1.DeSerialize<List<string>>()));
                case AnimationType.AddAbilityToUnit:
                    // Adding and removing an ability use the same layout: a cast string and an
                    // int.
                    return new AnimationAddAbilityToUnit((string) param1, param2.DeSerialize<int>());
                case AnimationType.RemoveAbilityFromUnit:
                    return new AnimationRemoveAbilityFromUnit((string) param1, param2.DeSerialize<int>());
                case AnimationType.AddUnitUnitCard:
                    return new AnimationAddUnitCardToUnit((string) param1, (string) param2);
                case AnimationType.RemoveUnitCard:
                    return new AnimationRemoveCardFromUnit((string) param1, (string) param2);
                case AnimationType.SetVariable:
                    return new AnimationSetVariable((string) param1, (string) param2);
                case AnimationType.HighLightHex:
                    return new AnimationHighLightHex(param1.DeSerialize<Map.Hex>());
                case AnimationType.CheckSingleCondition:
                    return new AnimationCheckSingleCondition();
                case AnimationType.PauseGame:
                    return new AnimationPauseGame();
                case AnimationType.SyncUnit:
                    return new AnimationSyncUnit((string)param1);
                case AnimationType.FinishBattle:
                    return new AnimationFinishBattle();
                case AnimationType.OpenTutorialWindow:
                    // param2 is passed through untouched as object, and param3 and param4 are cast
                    // to string, so nulls in them reach the constructor as null.
                    return new AnimationOpenTutorialWindow(param1.DeSerialize<TutorialWindowType>(), param2, (string)param3, (string)param4);
                case AnimationType.Pause:
                    return new AnimationPause(param1.DeSerialize<int>());
                case AnimationType.OpenCharInfoWindow:
                    return new AnimationOpenCharInfoWindow((string)param1, param2.DeSerialize<bool>());
                case AnimationType.ChangeGameStat:
                    return new AnimationChangeGameStat((string)param1, (string)param2, param3.DeSerialize<int>());
                case AnimationType.UnitsLevelUpWindow:
                    // param1 is read as a list of string-bool pairs, a type that, unlike a
                    // dictionary, can hold repeated keys and keeps its order.
                    return new AnimationUnitsLevelUp(param1.DeSerialize<List<KeyValuePair<string, bool>>>(),
                        param2.DeSerialize<int>());
                case AnimationType.GiveCampaignReward:
                    return new AnimationGiveCampaignReward(param1.DeSerialize<GetterCampaignRewardData>());
                case AnimationType.CoinsForWinFinishBattle:
                    return new AnimationCoinsForWinEndBattle(param1.DeSerialize<int>());
                case AnimationType.CleareAllUnits:
                    return new AnimationCleareAllUnits();
                case AnimationType.KickByDirection:
                    return new AnimationKickDirection((string)param1, param2.DeSerialize<int>());
                case AnimationType.ShowBlackScreen:
                    return new AnimationShowBlackScreen();
                case AnimationType.HideBlackScreen:
                    return new AnimationHideBlackScreen();
                case AnimationType.ChangeUnit:
                    return new AnimationChangeUnit((string)param1);
                case AnimationType.MoveCustomAnimator:
                    return new AnimationMoveCustomAnimator((string)param1, param2.DeSerialize<Map.Hex>());
                case AnimationType.ShowCampaignOnDev:
                    return new AnimationCampaignOnDev();
                case AnimationType.ChangeUnitName:
                    return new AnimationChangeUnitName((string)param1, (string)param2);
                case AnimationType.PlaySound:
                    return new AnimationPlayAudioClip((string)param1);
                case AnimationType.ShowNotification:
                    return new AnimationShowNotification((string)param1, param2.DeSerialize<UnitNotificationType>());
                case AnimationType.LegueUp:
                    return new LegueUpAnimation();
                case AnimationType.BoilerHexes:
                    // The list of hexes comes from param1, and one separate hex comes from param2.
                    return new AnimationSmokeHexes(param1.DeSerialize<List<Map.Hex>>(), param2.DeSerialize<Map.Hex>());
                case AnimationType.ArenaChestReward:
                    return new AnimationArenaChestReward(param1.DeSerialize<int>());
                case AnimationType.UpdateAvailableMove:
                    return new AnimationUpdateAvailableMove();
                case AnimationType.CreateMapObject:
                    return new AnimationCreateMapObject((string)param1, param2.DeSerialize<Map.Hex>());
                case AnimationType.DeleteMapObject:
                    return new AnimationDeleteMapObject(param1.DeSerialize<Map.Hex>());
                case AnimationType.CampaignShopOpenWindow:
                    return new AnimationCampaignShopOpen();
                case AnimationType.OpenEndCampaignBattleWindow:
                    return new AnimationOpenEndCampaignBattleWindow(param1.DeSerialize<bool>(),
                        param2.DeSerialize<int>());
                case AnimationType.InitAndAddUnit:
                    // InitAndAddUnit receives a whole Unit object rather than a string, together
                    // with its hex.
                    return new AnimationInitAndAddUnit(param1.DeSerialize<Unit>(), param2.DeSerialize<Map.Hex>());
                case AnimationType.AddBuffView:
                    return new AnimationAddBuffView((string)param1, param2.DeSerialize<BuffView.BuffViewData>());
                case AnimationType.RemoveBuffView:
                    return new AnimationRemoveBuffView((string)param1, param2.DeSerialize<BuffView.BuffViewData>());
                case AnimationType.InitMapToken:
                    // Three DeSerialize values of different kinds are read here, in this order:
                    // token type, hex and bool.
                    return new AnimationInitMapToken(param1.DeSerialize<MapTokens.MapTokenType>(), param2.DeSerialize<Map.Hex>(), param3.DeSerialize<bool>());
                case AnimationType.SetTokenActive:
                    return new AnimationSetTokenActive(param1.DeSerialize<Map.Hex>());
                case AnimationType.RemoveMapToken:
                    return new AnimationRemoveMapToken(param1.DeSerialize<Map.Hex>());
                case AnimationType.SetTokenCount:
                    return new AnimationSetTokenCounter(param1.DeSerialize<int>(), param2.DeSerialize<Map.Hex>());
                case AnimationType.AvailableMapWindow:
                    return new MapAvailableWindowAnimation(param1.DeSerialize<int>());
                case AnimationType.ReInitToNewStaticMap:
                    return new AnimationReInitToNewMap((string) param1);
                case AnimationType.AddMapTokenSingleCampaign:
                    // Unlike InitMapToken, this case takes the hex first and the token type
                    // second.
                    return new AnimationAddToken(param1.DeSerialize<Map.Hex>(), param2.DeSerialize<MapTokens.MapTokenType>());
                case AnimationType.NewModeAvailable:
                    return new AnimationNewModeAvailable();
                case AnimationType.SeasonRewardAvailable:
                    return new AnimationSeasonRewardAvailable();
                case AnimationType.RateApp:
                    return new AnimationRateApp();
                case AnimationType.MultiMoveUnit:
                    // The string-to-hex dictionary means each key appears at most once per call.
                    return new AnimationMultiMoveUnits(param1.DeSerialize<Dictionary<string, Map.Hex>>());
                case AnimationType.SmokeScreenShow:
                    return new AnimationSmokeScreenShow((string)param1, param2.DeSerialize<Map.Hex>());
                case AnimationType.SmokeScreenHide:
                    return new AnimationSmokeScreenHide((string)param1, param2.DeSerialize<Map.Hex>());
                case AnimationType.ChangeUnitHex:
                    return new AnimationChangeUnitHex((string)param1, param2.DeSerialize<Map.Hex>());
                case AnimationType.AbAnimation:
                    return new AnimationAb((string)param1, param2.DeSerialize<AttackType>());
                case AnimationType.AnimationJustTakeDamage:
                    return new AnimationJustTakeDamage((string)param1);
            }

            // Reached only for types without a case. A caller that calls Play on the result
            // without checking for null would throw NullReferenceException.
            return null;
        }
    }
}
