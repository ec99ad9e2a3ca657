/*
 * Turns scripted campaign actions into effects on a single-player game. DoAction reads the action
 * type and hands the payload to one private handler. Most handlers turn the payload text back into
 * a small data object with Utils.DeSerialize and queue a view step through
 * GameState.Instance.ViewUpdater.AddAnimationSecond. A few handlers change state directly instead:
 * the current room, the dynamic map, the saved database field, or the map view. Handlers run in
 * the order the actions are dispatched. The shared GameState singleton must already hold a current
 * room, a view updater and a map before any action arrives.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using static Assets.Logic.LogicBushido.Data.CampaignData;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.MapTokens;
using Assets.Logic.LogicBushido.SinglePlayer;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using Assets.Scripts.Tools;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Assets.Logic.LogicBushido.Action;

namespace Assets.Scripts.Data
{
    /// <summary>
    /// Carries no fields of its own, so every handler reads and writes only through
    /// GameState.Instance, Service.Instance and MapViewController.I.
    /// </summary>
    public class SinglePlayerActionController : SinglePlayerActions
    {
        public SinglePlayerActionController()
        {
        }

        /// <summary>
        /// Dispatches on Data.actionType and passes the raw payload Data.Data to the chosen
        /// handler. Several handlers take no payload or do not read it. Action types with no case
        /// fall through the switch and do nothing. Each handler is called at most once per call.
        /// </summary>
        public void DoAction(ActionData Data)
        {
            switch (Data.actionType)
            {
                case CampainActionType.MoveCameraToUnit:
                    MoveCameraToUnit(Data.Data);
                    break;
                case CampainActionType.ShowDialog:
                    ShowDialog(Data.Data);
                    break;
                case CampainActionType.FinishMission:
                    FinishMission();
                    break;
                case CampainActionType.LoseMission:
                    LoseMission();
                    break;
                case CampainActionType.AddAnimationToScene:
                    AddAnimationSecondToScene(Data.Data);
                    break;
                case CampainActionType.ShowDialogOnAnimator:
                    ShowDialogOnAnimator(Data.Data);
                    break;
                case CampainActionType.PlayAnimationOnAnimator:
                    PlayAnimationOnAnimator(Data.Data);
                    break;
                case CampainActionType.MoveCameraToHex:
                    MoveCameraToHex(Data.Data);
                    break;
                case CampainActionType.GuideBookOpenOnPage:
                    GuideBookOpenOnPage(Data.Data);
                    break;
                case CampainActionType.RemoveAnimatorFromScene:
                    RemoveAnimatorFromScene(Data.Data);
                    break;
                case CampainActionType.AddUnitToMap:
                    AddUnitToMap(Data.Data);
                    break;
                case CampainActionType.MoveUnit:
                    MoveUnit(Data.Data);
                    break;
                case CampainActionType.RemoveUnitFromMap:
                    RemoveUnitFromMap(Data.Data);
                    break;
                case CampainActionType.PauseGame:
                    PauseGame();
                    break;
                case CampainActionType.UnPauseGame:
                    UnPauseGame();
                    break;
                case CampainActionType.StartNewRound:
                    StartNewRound();
                    break;
                case CampainActionType.IsUnitInjured:
                    StartNewRound();
                    break;
                case CampainActionType.ChangeUnitViewDirection:
                    ChangeUnitViewDirection(Data.Data);
                    break;
                case CampainActionType.DeleteDescription:
                    DeleteDescription(Data.Data);
                    break;
                case CampainActionType.DeleteUnitFromQueue:
                    DeleteUnitFromQueue(Data.Data);
                    break;
                case CampainActionType.AddUnitToQueue:
                    AddUnitToQueue(Data.Data);
                    break;
                case CampainActionType.GiveMoral:
                    GiveMoral(Data.Data);
                    break;
                case CampainActionType.ChangeUnitName:
                    ChangeUnitName(Data.Data);
                    break;
                case CampainActionType.AddAbilityToUnit:
                    AddAbilityToUnit(Data.Data);
                    break;
                case CampainActionType.RemoveAbilityFromUnit:
                    RemoveAbilityFromUnit(Data.Data);
                    break;
                case CampainActionType.AddUnitUnitCard:
                    AddUnitUnitCard(Data.Data);
                    break;
                case CampainActionType.RemoveUnitCard:
                    RemoveUnitCard(Data.Data);
                    break;
                case CampainActionType.SetVariableInQueue:
                    SetVariableInQueue(Data.Data);
                    break;
                case CampainActionType.ShowRandomDialog:
                    ShowRandomDialog(Data.Data);
                    break;
                case CampainActionType.StartNewRoundIfSomeAction:
                    StartNewRoundIfSomeAction();
                    break;
                case CampainActionType.SetVariable:
                    SetVariable(Data.Data);
                    break;
                case CampainActionType.HighLightHex:
                    HighLightHex(Data.Data);
                    break;
                case CampainActionType.RemoveHighLight:
                    RemoveHighLight();
                    break;
                case CampainActionType.CheckSingleCondition:
                    CheckSingleCondition();
                    break;
                case CampainActionType.OpenTutorialWindow:
                    OpenTutorialWindow(Data.Data);
                    break;
                case CampainActionType.Pause:
                    Pause(Data.Data);
                    break;
                case CampainActionType.OpenCharInfoWindow:
                    OpenCharInfoWindow(Data.Data);
                    break;
                case CampainActionType.CloseCharInfoWindow:
                    CloseCharInfoWindow(Data.Data);
                    break;
                case CampainActionType.ZoomOutCamera:
                    ZoomOutCamera(Data.Data);
                    break;
                case CampainActionType.HideStartNewRoundWindow:
                    HideStartNewRoundWindow(Data.Data);
                    break;
                case CampainActionType.ClearAllUnit:
                    ClearAllUnit(Data.Data);
                    break;
                case CampainActionType.KickAnimationUnit:
                    KickAnimationUnit(Data.Data);
                    break;
                case CampainActionType.ShowBlackScreen:
                    ShowBlackScreen();
                    break;
               
                case CampainActionType.HideBlackScreen:
                    HideBlackScreen();
                    break;
                case CampainActionType.KillUnit:
                    KillUnit(Data.Data);
                    break;
                case CampainActionType.MoveCustomAnimator:
                    MoveCustomAnimator(Data.Data);
                    break;
                case CampainActionType.ChangeUnit:
                    ChangeUnitAnimation(Data.Data);
                    break;
                case CampainActionType.ShowCampaignOnDev:
                    ShowCampaignOnDev(Data.Data);
                    break;
                case CampainActionType.AddUnitToMapByHard:
                    AddUnitToMapByHard(Data.Data);
                    break;
                case CampainActionType.CreateMapObject:
                    CreateMapObject(Data.Data);
                    break;
                case CampainActionType.DeleteMapObject:
                    DeleteMapObject(Data.Data);
                    break;
                case CampainActionType.CampaignShopOpen:
                    CampaignShopOpen(Data.Data);
                    break;
                
                case CampainActionType.CampaignEndWindowOpen:
                    CampaignEndWindowOpen(Data.Data);
                    break;
                case CampainActionType.ReInitToNewStaticMap:
                    ReInitToNewStaticMap(Data.Data);
                    break;
                case CampainActionType.AddMapToken:
                    AddMapToken(Data.Data);
                    break;
                case CampainActionType.ShowDialogOnMyRandomUnit:
                    ShowDialogOnMyRandomUnit(Data.Data);
                    break;
                case CampainActionType.ChangeUnitHex:
                    ChangeUnitHex(Data.Data);
                    break;
            }
        }

        private void AddMapToken(object data)
        {
            // The payload is parsed as a MapTokenData. Its integer TokenType is cast to
            // MapTokenType before it is queued with the token's hex.
            MapTokenData mapTokenData = Utils.DeSerialize<MapTokenData>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.AddMapTokenSingleCampaign, mapTokenData.Hex, (MapTokenType) mapTokenData.TokenType);
        }

        private void ChangeUnitHex(object data)
        {
            // The payload is parsed as an AddAnimationData. AnimatorName is used here as the
            // unit's unique id, to find the unit on the dynamic map.
            AddAnimationData animationData = Utils.DeSerialize<AddAnimationData>(data.ToString());
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(animationData.AnimatorName);
            // The unit's position on the logical map is set at once, before the matching view step
            // is queued. Map queries made after this call already see the new hex, even while the
            // animation is still waiting in the queue.
            GameState.Instance.DynamycMap.SetUnitPosition(unit, animationData.Hex);
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.ChangeUnitHex, animationData.AnimatorName, animationData.Hex);
        }

        private void ReInitToNewStaticMap(object data)
        {
            // Only the Name field of the parsed CreateMapObjectData is used. It goes into the
            // queued map re-initialisation step.
            CreateMapObjectData mapObjectData = Utils.DeSerialize<CreateMapObjectData>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.ReInitToNewStaticMap, mapObjectData.Name);
        }

        private void CampaignEndWindowOpen(object data)
        {
            // The saved SinglePlayerRoom field is removed from the local database before the end
            // window is queued. FinishMission and LoseMission do the same.
            Service.Instance.DataBase.RemoveField(nameof(SinglePlayerRoom));
            EndWindowData mapObjectData = Utils.DeSerialize<EndWindowData>(data.ToString());
            // The winner and coin count from the parsed EndWindowData go into the queued
            // end-of-battle window step.
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.OpenEndCampaignBattleWindow, mapObjectData.Winner,mapObjectData.Coins);
        }

        

        private void DeleteMapObject(object data)
        {
            // The payload is parsed as a HexData, and only its Hex goes into the queued delete
            // step.
            HexData hexData = Utils.DeSerialize<HexData>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.DeleteMapObject, hexData.Hex);
        }

        private void CreateMapObject(object data)
        {
            // The queued step gets the object's Name and the Hex where it is created.
            CreateMapObjectData hexData = Utils.DeSerialize<CreateMapObjectData>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.CreateMapObject, hexData.Name,hexData.Hex);
        }

        private void ShowCampaignOnDev(object data)
        {
            // Queues a step with no arguments. The payload is not read.
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.ShowCampaignOnDev);
        }

        private void MoveCustomAnimator(object data)
        {
            // AnimatorName and Hex are taken from an AddAnimationData, in the same way as
            // AddAnimationSecondToScene.
            AddAnimationData hexData = Utils.DeSerialize<AddAnimationData>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.MoveCustomAnimator, hexData.AnimatorName,hexData.Hex);
        }

        private void KillUnit(object data)
        {
            // Only Param1 of the StringIntParams is passed on, to the DieUnit step. Param2 is
            // ignored.
            StringIntParams intParams = Utils.DeSerialize<StringIntParams>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.DieUnit, intParams.Param1);
        }

        private void KickAnimationUnit(object data)
        {
            // Both Param1 and Param2 of the StringIntParams are passed to the KickByDirection
            // step.
            StringIntParams intParams = Utils.DeSerialize<StringIntParams>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.KickByDirection, intParams.Param1,intParams.Param2);
        }
        
        private void ChangeUnitAnimation(object data)
        {
            // Only Param1 of the parsed StringIntParams goes into the ChangeUnit step.
            StringIntParams intParams = Utils.DeSerialize<StringIntParams>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.ChangeUnit, intParams.Param1);
        }

        private void ClearAllUnit(object data)
        {
            // Queues the step that clears all units. No payload is read.
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.CleareAllUnits);
        }

        private void HideStartNewRoundWindow(object data)
        {
            // Sets the StartNewRoundShow flag straight on the game state. Nothing is queued, so
            // the change takes effect at once.
            GameState.Instance.StartNewRoundShow = false;
        }

        private void ZoomOutCamera(object data)
        {
            // Queues the MoveCameraToUnit step with an empty id and a false flag. This is the same
            // call OpenTutorialWindow makes before it opens its window.
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.MoveCameraToUnit, string.Empty,false);
        }

        private void CloseCharInfoWindow(object data)
        {
            // Closes the window by queuing the OpenCharInfoWindow step with an empty id and a
            // false flag, while OpenCharInfoWindow passes true.
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.OpenCharInfoWindow,string.Empty,false);
        }

        private void OpenCharInfoWindow(object data)
        {
            // The payload is used as the unit id text as it is, without deserialising.
            string uniqId = data.ToString();
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.OpenCharInfoWindow,uniqId,true);
        }

      
        

        private void Pause(object data)
        {
            // The payload text is deserialised directly into an int. That int is queued as the
            // length of the Pause step.
            int time = Utils.DeSerialize<int>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.Pause,time);
        }

        private void OpenTutorialWindow(object data)
        {
            // Queues two steps in order: first the camera step with an empty id and a false flag,
            // as in ZoomOutCamera, then the tutorial window with all four parameters.
            TutorialWindowData windowData = Utils.DeSerialize<TutorialWindowData>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.MoveCameraToUnit,string.Empty,false);
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.OpenTutorialWindow,windowData.Param1,windowData.Param2, windowData.Param3,windowData.Param4);
        }

        private void RemoveHighLight()
        {
            // Removes highlights through the map view controller at once, outside the animation
            // queue. HighLightHex, by contrast, only queues its step.
            MapViewController.I.RemoveHighLightHexes();
        }

        private void CheckSingleCondition()
        {
            // Queues a condition check. It has no arguments and reads no payload.
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.CheckSingleCondition);
        }

        private void ChangeUnitName(object data)
        {
            // Param1 and Param2 of the TwoStringParamData are passed on unchanged, in that order.
            TwoStringParamData twoStringParamData = Utils.DeSerialize<TwoStringParamData>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.ChangeUnitName,twoStringParamData.Param1,twoStringParamData.Param2);
        }

        private void HighLightHex(object data)
        {
            // The payload is parsed directly as a Hex, not wrapped in a HexData as in
            // MoveCameraToHex.
            Hex hex = Utils.DeSerialize<Hex>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.HighLightHex,hex);
        }

        private void RemoveUnitCard(object data)
        {
            // Both string parameters go to the RemoveUnitCard step, in the same shape that
            // AddUnitUnitCard uses.
            TwoStringParamData stringParamData = Utils.DeSerialize<TwoStringParamData>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.RemoveUnitCard, stringParamData.Param1, stringParamData.Param2);
        }

        private void SetVariableInQueue(object data)
        {
            // Queues a SetVariable step with the name and value, so the variable changes when the
            // queue reaches it. SetVariable, by contrast, writes to the room at once.
            TwoStringParamData stringParamData = Utils.DeSerialize<TwoStringParamData>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.SetVariable, stringParamData.Param1, stringParamData.Param2);
        }

        private void SetVariable(object data)
        {
            // The same two-string payload as SetVariableInQueue is written straight into the
            // room's variables. CurrentRoom must be a SinglePlayerRoom here, because the direct
            // cast throws otherwise.
            TwoStringParamData twoStringParamData = Utils.DeSerialize<TwoStringParamData>(data.ToString());

            ((SinglePlayerRoom) GameState.Instance.CurrentRoom).SetVariable(twoStringParamData.Param1, twoStringParamData.Param2);
        }

        private void AddUnitUnitCard(object data)
        {
            // Param1 and Param2 go to the AddUnitUnitCard step in the order they were parsed.
            TwoStringParamData stringParamData = Utils.DeSerialize<TwoStringParamData>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.AddUnitUnitCard, stringParamData.Param1, stringParamData.Param2);
        }

        private void GiveMoral(object data)
        {
            // The integer is added to the local player's moral straight in room state, with MyId
            // as the receiver. Nothing is queued.
            IntParams intParams = Utils.DeSerialize<IntParams>(data.ToString());
            GameState.Instance.CurrentRoom.AddMoral(intParams.Param, GameState.Instance.MyId);
        }

        private void AddAbilityToUnit(object data)
        {
            // Param1 and Param2 of the parsed StringIntParams are queued for the AddAbilityToUnit
            // step.
            StringIntParams stringIntParams = Utils.DeSerialize<StringIntParams>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.AddAbilityToUnit,stringIntParams.Param1,stringIntParams.Param2);
        }

        private void RemoveAbilityFromUnit(object data)
        {
            // Uses the same StringIntParams shape as AddAbilityToUnit and queues the matching
            // removal step.
            StringIntParams stringIntParams = Utils.DeSerialize<StringIntParams>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.RemoveAbilityFromUnit, stringIntParams.Param1,stringIntParams.Param2);
        }

        private void AddUnitToQueue(object data)
        {
            // The unit id is added to the room's queue at once, but removal goes through the view
            // queue, in DeleteUnitFromQueue.
            StringParams stringParams = Utils.DeSerialize<StringParams>(data.ToString());
            GameState.Instance.CurrentRoom.AddUnitToQueue(stringParams.Param);
        }

        private void DeleteUnitFromQueue(object data)
        {
            StringParams stringParams = Utils.DeSerialize<StringParams>(data.ToString());
            // Queues the removal of the unit named in the StringParams.
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.DeleteUnitFromQueue, stringParams.Param);
        }

        private void DeleteDescription(object data)
        {
            // The string is passed to the room's RemoveCondition. CurrentRoom must be a
            // SinglePlayerRoom for the cast to work.
            StringParams stringParams = Utils.DeSerialize<StringParams>(data.ToString());
            ((SinglePlayerRoom) GameState.Instance.CurrentRoom).RemoveCondition(stringParams.Param);
        }

        private void ChangeUnitViewDirection(object data)
        {
            // UniqId and Direction from the parsed UnitDirectionData go into the queued direction
            // change.
            UnitDirectionData unitDirectionData = Utils.DeSerialize<UnitDirectionData>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.ChangeUnitViewDirection, unitDirectionData.UniqId, unitDirectionData.Direction);
        }

        private void StartNewRound()
        {
            // Queues a new round. This method is also the target of the IsUnitInjured case in
            // DoAction.
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.StartNewRound);
        }

      
       

        /// <summary>
        /// A new round is queued only when the selected unit's agility is neither full nor zero.
        /// For example, agility 2 below full queues a round, while agility 0, or full agility,
        /// queues nothing.
        /// </summary>
        private void StartNewRoundIfSomeAction()
        {
            // The check needs a selected unit. GetSelectedUnit is read twice, once for each test.
            if (!GameState.Instance.CurrentRoom.GetSelectedUnit.IsFullAgility() &&
                GameState.Instance.CurrentRoom.GetSelectedUnit.GetGameStat("Agility") != 0)
            {
                GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.StartNewRound);
            }
        }

        void PauseGame()
        {
            // Pauses through the room at once. UnPauseGame, by contrast, queues a view step.
            GameState.Instance.CurrentRoom.PauseGame();
        }

        void RemoveUnitFromMap(object data)
        {
            // The payload is parsed as a PlayAnimationOnAnimatorData, and only its AnimatorName is
            // used.
            string d = data.ToString();

            var animationData =
                Utils
                    .DeSerialize<PlayAnimationOnAnimatorData>(d);

            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.RemoveUnitFromMap,
                animationData.AnimatorName);
        }

        void ShowBlackScreen()
        {
            // Queues the black screen. HideBlackScreen queues the opposite step.
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.ShowBlackScreen);
        }

        void HideBlackScreen()
        {
            // Queues the step that hides the black screen, which ShowBlackScreen shows.
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.HideBlackScreen);
        }

        void MoveUnit(object data)
        {
            // AnimatorName names the unit and Hex is its target. Only the view step is queued
            // here, unlike ChangeUnitHex, which also moves the unit on the logical map.
            AddAnimationData animationData = Utils.DeSerialize<AddAnimationData>(data.ToString());

            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.MoveUnitCampaign,
                animationData.AnimatorName, animationData.Hex);
        }


        void AddUnitToMap(object data)
        {
            // The payload is parsed into the UnitAdderData that the AddUnitToMap step receives in
            // full.
            UnitAdderData d = Utils.DeSerialize<UnitAdderData>(data.ToString());

            // An owner of "player" in the payload means the local player. It is replaced with MyId
            // before queuing, and any other owner id is passed through unchanged.
            if (d.OwnerId.Equals("player"))
            {
                d.OwnerId = GameState.Instance.MyId;
            }
     
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.AddUnitToMap, d);
        }


        void AddUnitToMapByHard(object data)
        {
            // Works like AddUnitToMap, but first filters and adjusts the unit by the campaign's
            // current difficulty.
            UnitAdderData d = Utils.DeSerialize<UnitAdderData>(data.ToString());


            // CurrentRoom must be a SinglePlayerRoom, since the difficulty comes from its
            // CampaignHelper.
            Dificulty dificulty = ((SinglePlayerRoom) GameState.Instance.CurrentRoom).CampaignHelper.CurrentDificulty;

            // Units whose Hard value is above the difficulty's integer value are not added at all.
            // For example, Hard 2 at a difficulty valued 1 returns here, and nothing is queued.
            if (d.Hard > (int) dificulty)
                return;

            // From Normal upward, experience is set to 9999999. Hard then raises quality to Rare
            // and Insane to Legend, and other difficulties at or above Normal keep the payload's
            // quality.
            if ((int) dificulty >= (int) Dificulty.Normal)
            {
                d.UnitDynamic.Experience = 9999999;
                if (dificulty == Dificulty.Hard)
                {
                    d.UnitDynamic.Quality = Quality.Rare;
                }

                if (dificulty == Dificulty.Insane)
                {
                    d.UnitDynamic.Quality = Quality.Legend;
                }
            }


            // As in AddUnitToMap, the owner "player" becomes the local player's id.
            if (d.OwnerId.Equals("player"))
            {
                d.OwnerId = GameState.Instance.MyId;
            }

            // Queues the unit, which by now has passed the difficulty check and has been adjusted
            // for it.
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.AddUnitToMap, d);
        }



        private void RemoveAnimatorFromScene(object data)
        {
            // Like RemoveUnitFromMap, only the AnimatorName of a PlayAnimationOnAnimatorData is
            // read.
            string d = data.ToString();

            var animationData =
                Utils
                    .DeSerialize<PlayAnimationOnAnimatorData>(d);
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.RemoveAnimatorFromScene,
                animationData.AnimatorName);
        }

        private void GuideBookOpenOnPage(object data)
        {
        }

        private void CampaignShopOpen(object data)
        {
            // Queues the shop window. The payload is not read.
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.CampaignShopOpenWindow);
        }

        private void MoveCameraToHex(object data)
        {
            // The payload is a HexData, and its Hex becomes the camera target.
            HexData hexData = Utils.DeSerialize<HexData>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.MoveCameraToHex, hexData.Hex);
        }

        private void PlayAnimationOnAnimator(object data)
        {
            // Queues the named animation on the named animator.
            PlayAnimationOnAnimatorData animationData = Utils.DeSerialize<PlayAnimationOnAnimatorData>(data.ToString());
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.PlayAnimationOnAnimator,
                animationData.AnimatorName, animationData.AnimationName);
        }

        private void ShowDialogOnAnimator(object data)
        {
            // Shows a line of dialog over an animator rather than a unit. DialogCode is turned
            // into text with Helper.GetLocalizationString before queuing, so the view receives the
            // finished string along with the duration.
            PlayerActionData playerActionData = Utils.DeSerialize<PlayerActionData>(data.ToString());
            var unitId = playerActionData.UnitId;
            StringBuilder builder = new StringBuilder();
            builder.Append(Helper.GetLocalizationString(playerActionData.DialogCode));
            var duration = playerActionData.Duration;
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.ShowDialogOnAnimator, unitId, builder.ToString(), duration);
        }

        private void AddAnimationSecondToScene(object data)
        {
            // The payload is read as an AddAnimationData. The animator named AnimatorName is
            // queued to appear at Hex.
            string d = data.ToString();

            var animationData =
                Utils
                    .DeSerialize<AddAnimationData>(d);

            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.AddAnimatorToScene, animationData.AnimatorName, animationData.Hex);
        }

        private void ShowDialog(object data)
        {
            // Localizes DialogCode and queues it as a UnitShowDialog for UnitId for the payload's
            // Duration. The builder only holds that one string.
            PlayerActionData playerActionData = Utils.DeSerialize<PlayerActionData>(data.ToString());
            var unitId = playerActionData.UnitId;
            StringBuilder builder = new StringBuilder();

            builder.Append(Helper.GetLocalizationString(playerActionData.DialogCode));

            var duration = playerActionData.Duration;

            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.UnitShowDialog, unitId, builder.ToString(), duration);
        }

        private void ShowDialogOnMyRandomUnit(object data)
        {
            // Only DialogCode and Duration are read from the payload, because the speaking unit is
            // chosen here rather than taken from UnitId.
            PlayerActionData playerActionData = Utils.DeSerialize<PlayerActionData>(data.ToString());
            List<Unit> units = GameState.Instance.DynamycMap.GetAllAllyUnit(GameState.Instance.MyId);
            // When there are no ally units, nothing is shown and nothing is queued.
            if (units == null || units.Count == 0)
                return;
            // The index comes from the game's named "RandomUnit" random source, bounded by the
            // unit count. ShowRandomDialog uses Unity's Random instead.
            var random = GameState.Instance.Random.GetRandom("RandomUnit").Next(units.Count);
            Unit unit = units[random];
            // If the list slot holds null, the dialog is skipped.
            if(unit == null)
                return;
            var unitId = unit.UniqId;
            StringBuilder builder = new StringBuilder();

            builder.Append(Helper.GetLocalizationString(playerActionData.DialogCode));

            var duration = playerActionData.Duration;

            // The camera step is queued before the dialog, so the view moves to the chosen unit
            // first.
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.MoveCameraToUnit, unitId,true);
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.UnitShowDialog, unitId, builder.ToString(), duration);
        }

        private void ShowRandomDialog(object data)
        {
            // Param1 is the unit id and Param2 is a list of dialog codes, from which one is
            // picked.
            StringAndListParamData stringAndListParamData = Utils.DeSerialize<StringAndListParamData>(data.ToString());
            var unitId = stringAndListParamData.Param1;
            StringBuilder builder = new StringBuilder();
            // Unity's Random.Range(int, int) excludes its upper bound. With three codes, it picks
            // index 0, 1 or 2 and then localizes that code.
            builder.Append(Helper.GetLocalizationString(stringAndListParamData.Param2[Random.Range(0, stringAndListParamData.Param2.Count)]));
            // Unlike ShowDialog, the duration is fixed at 3 rather than read from the payload.
            float duration = 3;
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.UnitShowDialog, unitId, builder.ToString(), duration);
        }

        public void UnPauseGame()
        {
            // Queues the unpause step, which reverses PauseGame's direct call to the room.
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.UnPauseGame);
        }

        void MoveCameraToUnit(object data)
        {
            // Only UnitId is taken from the PlayerActionData, and the true flag goes with it in
            // the camera step.
            string unitId = Utils.DeSerialize<PlayerActionData>(data.ToString()).UnitId;
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.MoveCameraToUnit, unitId, true);
        }

        void FinishMission()
        {
            // Clears the saved room, then saves progress through the emitter. Only when the room
            // is a SinglePlayerRoom does it also save through CampaignHelper.
            Service.Instance.DataBase.RemoveField(nameof(SinglePlayerRoom)); 
            GameState.Instance.Emiter.SaveCampaignProgress(GameState.Instance.CurrentRoom.SingleRoomData);
            SinglePlayerRoom room = GameState.Instance.CurrentRoom as SinglePlayerRoom;
            if (room != null)
            {
                room.CampaignHelper.SaveCampaignProgress();
            }

            // For campaign 0, the step reported is MissionId + 1. For example, mission 2 reports 3
            // and then also reports -2.
            if (GameState.Instance.CurrentRoom.SingleRoomData.CampaignId == 0)
            {
                Service.Instance.CrossStatistics.Tutorial(GameState.Instance.CurrentRoom.SingleRoomData.MissionId + 1);
                if (GameState.Instance.CurrentRoom.SingleRoomData.MissionId == 2)
                {
                    Service.Instance.CrossStatistics.Tutorial(-2);
                }
            }
        }

        void LoseMission()
        {
            // Clears the saved room. CurrentRoom must be a SinglePlayerRoom, because the direct
            // casts that follow throw otherwise.
            Service.Instance.DataBase.RemoveField(nameof(SinglePlayerRoom)); 
            Dificulty dificulty = ((SinglePlayerRoom) GameState.Instance.CurrentRoom).CampaignHelper.CurrentDificulty;
            // Only on Insane is the campaign reset, both through the emitter and through
            // CampaignHelper.ResetCampaign, using the same campaign id.
            if (dificulty == Dificulty.Insane)
            {
                int campaignId = ((SinglePlayerRoom) GameState.Instance.CurrentRoom).CampaignHelper.CampaignId;
                GameState.Instance.Emiter
                    .ResetCampaignProgress(((SinglePlayerRoom) GameState.Instance.CurrentRoom).CampaignHelper
                        .CampaignId);

                CampaignHelper.ResetCampaign(campaignId);
            }

            // The end-of-map step is queued at every difficulty, after any reset.
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.EndCampaignMap);
        }
    }
}
