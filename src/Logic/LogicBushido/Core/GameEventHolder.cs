/*
 * A lazily created, process-wide hub of game and UI events. Listeners assign or add delegates to
 * the public System.Action fields. The game raises each event through a matching method, which
 * invokes the delegate only when one is attached, so raising an event with no listener does
 * nothing. Unit and card collection updates also raise the any-collection event. ClearActions
 * detaches only part of the handlers.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Core{
    public class GameEventHolder{
        public System.Action<int> OnMoralChange;

        public System.Action<List<Card>> OnHandDeckEvent;

        public System.Action<Card> OnCardUseEvent;
        public System.Action<Card> OnCancelCardUseEvent;

        public System.Action<List<HistoryToShow>> OnAddToBattleHistory;

        public System.Action<Unit> OnUnitSync;

        /// <summary>
        /// Invoked with the winner first and the room id second, in the order OnFinishBattle takes
        /// them.
        /// </summary>
        public System.Action<string, string> OnFinishBattleEvent;

        public System.Action<string> OnJoinToRoom;

        public System.Action OnNewRoundStart;

        public System.Action OnGamePaused;

        public System.Action OnShowDiceResult;
        public System.Action OnHideDiceResult;

        public System.Action OnGameStateChange;

        public System.Action OnUnitCollectionUpdate;
        public System.Action OnCardCollectionUpdate;
        /// <summary>
        /// Raised after either collection-specific event, and also directly through
        /// AnyCollectionUpdate.
        /// </summary>
        public System.Action OnAnyCollectionUpdate;

        public System.Action<int> OnSwitchScreen;

        private static GameEventHolder _instance;

        protected GameEventHolder(){
        }
        public static GameEventHolder Instance
        {
            get{
                // The instance is created on first access and then reused for every later call.
                if (_instance == null)
                {
                    _instance = new GameEventHolder();
                }
                return _instance;
            }
        }

        public void MoralChange(int value){
            // Each raising method checks for null first, because invoking a delegate field with
            // nothing attached would throw a NullReferenceException.
            if (OnMoralChange != null){
                OnMoralChange.Invoke(value);
            }
        }

        public void ShowDiceResult(){
            if(OnShowDiceResult!=null){
                OnShowDiceResult.Invoke();
            }
        }

        public void HideDiceResult(){
            if (OnHideDiceResult != null){
                OnHideDiceResult.Invoke();
            }
        }

        public void NewRoundStart(){
            if (OnNewRoundStart != null){
                OnNewRoundStart.Invoke();
            }
        }

        public void GamePaused(){
            if (OnGamePaused != null){
                OnGamePaused.Invoke();
            }
        }

        public void SwitchScreen(int screen){
            if (OnSwitchScreen != null){
                OnSwitchScreen.Invoke(screen);
            }
        }

        /// <summary>
        /// Despite the On prefix, this method raises OnHandDeckEvent and passes on the hand list it
        /// is given.
        /// </summary>
        public void OnHandDeckChange(List<Card> value){
            if (OnHandDeckEvent != null){
                OnHandDeckEvent.Invoke(value);
            }
        }

        public void OnFinishBattle(string winner, string roomId){
            if(OnFinishBattleEvent != null)
            {
                OnFinishBattleEvent.Invoke(winner, roomId);
            }
        }

        public void GameStateChange(){
            if (OnGameStateChange != null){
                OnGameStateChange.Invoke();
            }
        }

        public void OnUnitChange(Unit unit){
            if (OnUnitSync != null){
                OnUnitSync.Invoke(unit);
            }
        }

        public void OnCardUse(Card card){
            if (OnCardUseEvent != null){
                OnCardUseEvent.Invoke(card);
            }
        }

        public void OnCancelCardUse(Card card){
            if (OnCancelCardUseEvent != null){
                OnCancelCardUseEvent.Invoke(card);
            }
        }

        /// <summary>
        /// Raises the unit event first and then the any-collection event, so a listener attached to
        /// both hears the specific one first.
        /// </summary>
        public void UnitCollectionUpdate(){
            if (OnUnitCollectionUpdate != null){
                OnUnitCollectionUpdate.Invoke();
            }

            AnyCollectionUpdate();
        }

        public void CardCollectionUpdate(){
            if (OnCardCollectionUpdate != null){
                OnCardCollectionUpdate.Invoke();
            }

            AnyCollectionUpdate();
        }

        public void AnyCollectionUpdate(){
            if (OnAnyCollectionUpdate != null){
                OnAnyCollectionUpdate.Invoke();
            }
        }

        public void AddToBattleHistory(List<HistoryToShow> historyElement){
            if (OnAddToBattleHistory != null){
                OnAddToBattleHistory.Invoke(historyElement);
            }
        }

        /// <summary>
        /// Detaches only the card use, cancel, unit sync, hand deck, new round, moral change and
        /// battle history handlers. The state, dice, pause, screen, collection, finish battle and
        /// join room handlers stay attached.
        /// </summary>
        public void ClearActions(){
            OnCardUseEvent = null;
            OnCancelCardUseEvent = null;

            OnUnitSync = null;

            OnHandDeckEvent = null;

            OnNewRoundStart = null;

            OnMoralChange = null;

            OnAddToBattleHistory = null;
        }

        public void JoinToRoom(string roomId){
            if (OnJoinToRoom != null){
                OnJoinToRoom.Invoke(roomId);
            }
        }
    }
}
