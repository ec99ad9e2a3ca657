/*
 * Declares the calls the rules engine makes into the view layer, keyed by unit id strings, Hex
 * positions and buff data. Only GetCurrentRoundTime and IsCharInfoShow hand a value back to the
 * engine; every other member is void. AddAnimation and AddAnimationSecond pass an AnimationType
 * with up to four untyped arguments, the same shape IAnimationFactory.GetAnimation takes to build
 * an animation.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.BuffView;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.MapTokens;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Interfaces
{
    /// <summary>
    /// What the rules engine tells the view. The engine never advances turns itself: the view's
    /// EndRoundNo and StartNewRound animations, and CheckSinglePlayerCondition, drive the battle on.
    /// </summary>
    public interface ViewUpdater
    {
        void UpdateSelectedUnitAvaliableMove();
        void HideAvaliableMove();
        void UpdateBases();
        /// <summary>
        /// Unset arguments default to null, so a caller passes only as many as its AnimationType
        /// needs; how each one is read is left to the implementation.
        /// </summary>
        void AddAnimation(AnimationType type, object param1 = null, object param2 = null, object param3 = null, object param4 = null);
        void AddAnimationSecond(AnimationType type, object param1 = null, object param2 = null, object param3 = null, object param4 = null);
        void UnitDie(string unitId);
        void InitNewRoundTimer();
        void StartFrom(int roundTime);
        void UpdateTimeLine();
        void AddBuff(string unitId, BuffViewData data);
        void DeleteBuff(string unitId, BuffViewData data);
        /// <summary>
        /// Takes a unit's buffs as one list, where AddBuff and DeleteBuff each change a single
        /// entry.
        /// </summary>
        void CheckBuffList(string unitId, List<BuffViewData> datas);
        void FinishBattle();
        void Surrender();
        void LoadSceneAsync(string name);
        void CheckCanPlayCard();
        void RoundTimerPause();
        void PauseUI();
        void UnPauseUI();
        void PauseUINoLines();
        void UnPauseUINoLines();
        float GetCurrentRoundTime();
        bool IsCharInfoShow();
        void CheckSinglePlayerCondition();
        void DebugLog(string value);
        void ReInitMap();
        void ReInitMapUnitTest();
        void UnitAgilityChange(Unit unit);
        void InitMapToken(MapTokenType type, Hex hex);
        void RemoveMapToken(Hex hex);
        void SetTokenCounter(int count, Hex hex);
        void SetTokenActive(Hex tokenHex);
        void CheckUnitBehindObjects();
        void RefreshRoomAbilityViewes();
    }
}
