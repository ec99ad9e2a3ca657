/*
 * Fulfils the ViewUpdater contract with no visual output. Every void member has an empty body and
 * the two queries return fixed values. Logic that drives animations, timers, buffs, map tokens,
 * scene loads or UI pauses through this updater therefore runs with no visible effect, and nothing
 * is remembered between calls.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.BuffView;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.MapTokens;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Validator
{
    public class ValidatorViewUpdater : ViewUpdater
    {
        public void UpdateSelectedUnitAvaliableMove()
        {
            
        }
        public void HideAvaliableMove()
        {
            
        }
        public void UpdateBases()
        {
        }
        /// <summary>
        /// Animation requests of every type are dropped along with their parameters.
        /// </summary>
        public void AddAnimation(AnimationType type, object param1 = null, object param2 = null, object param3 = null, object param4 = null)
        {
        }
        public void AddAnimationSecond(AnimationType type, object param1 = null, object param2 = null, object param3 = null, object param4 = null)
        {
        }
        public void UnitDie(string unitId)
        {
        }
        public void InitNewRoundTimer()
        {
        }
        public void StartFrom(int roundTime)
        {
        }
        public void UpdateTimeLine()
        {
        }
        public void AddBuff(string unitId, BuffViewData data)
        {
        }
        public void DeleteBuff(string unitId, BuffViewData data)
        {
        }
        public void CheckBuffList(string unitId, List<BuffViewData> datas)
        {
        }
        public void FinishBattle()
        {
        }
        public void Surrender()
        {
        }
        public void LoadSceneAsync(string name)
        {
        }
        public void CheckCanPlayCard()
        {
        }
        public void RoundTimerPause()
        {
        }
        public void PauseUI()
        {
        }
        public void UnPauseUI()
        {
        }
        public void PauseUINoLines()
        {
        }
        public void UnPauseUINoLines()
        {
        }
        /// <summary>
        /// Always returns 0, because StartFrom and InitNewRoundTimer keep no time here.
        /// </summary>
        public float GetCurrentRoundTime()
        {
            return 0;
        }
        /// <summary>
        /// Reports the character info panel as never shown, so callers that check it take their
        /// not-shown path.
        /// </summary>
        public bool IsCharInfoShow()
        {
           return false;
        }
        public void CheckSinglePlayerCondition()
        {
        }
        public void DebugLog(string value)
        {
        }
        public void ReInitMap()
        {
        }
        public void ReInitMapUnitTest()
        {
        }
        public void UnitAgilityChange(Unit unit)
        {
        }
        public void InitMapToken(MapTokenType type, Hex hex)
        {
        }
        public void RemoveMapToken(Hex hex)
        {
        }
        public void SetTokenCounter(int item2, Hex hex)
        {
        }
        public void SetTokenActive(Hex tokenHex)
        {
        }
        public void CheckUnitBehindObjects()
        {
        }
        public void RefreshRoomAbilityViewes()
        {
        }
    }
}
