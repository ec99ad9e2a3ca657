/*
 * Builds and runs a single-player campaign battle between the local player and an AI opponent.
 * CreateRoom either reuses a room saved in the database for the same campaign and mission,
 * flagging it with Set so SetCustomAnimators can replay its scene state, or calls createRoom to
 * build both players, their decks, the unit queue and the map from the mission data. During play,
 * CheckSingleCondition evaluates the mission's conditions and runs the scripted actions linked to
 * them. It records the one-shot conditions it completes so that IsConditionComplete can answer for
 * them later. Clone builds a copy of the room and clones the per-player entries one by one.
 * RoomLogData is a separate serializable record of a battle's players, random key, action log and
 * start time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Shop;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.SinglePlayer;
using Assets.Logic.LogicBushido.SinglePlayer.SinglePlayerConditions;
using Assets.Logic.LogicBushido.Tools;
using Newtonsoft.Json;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.MapTokens;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Data.Rooms
{
    /// <summary>
    /// Serializable log of one battle: the start data of each player, a random key, the saved
    /// actions keyed by string, and the battle's start time.
    /// </summary>
    [Serializable]
    public class RoomLogData
    {
        public string _id;
        public List<CreateRoomData.PlayerStartData> PlayersLog;
        public int randomKey;
        public Dictionary<string, ActionSaveStruct> Logs;
        public DateTime StartBattleTime;
    }

    /// <summary>
    /// Only members marked JsonProperty are saved, so Set is not stored; CreateRoom sets it to true
    /// when it reuses a saved room.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SinglePlayerRoom : RoomBushido
    {
        /// <summary>
        /// Key of the AI player in _playersDatas and UserDropHelpers, the AI's display name, and
        /// the owner id given to every AI unit.
        /// </summary>
        public const string AIUserID = "AI";
        [JsonProperty]
        CampaignData.Mission Data;
        [JsonProperty]
        List<string> _completeConditions;
        /// <summary>
        /// For each repeatable condition key, the last turn its action ran; CheckSingleCondition
        /// uses it so such an action fires at most once per turn.
        /// </summary>
        [JsonProperty]
        Dictionary<string, int> _actionDoneOnTurn = new Dictionary<string, int>();
        /// <summary>
        /// Animator names mapped to the hex they sit on; these are saved with the room so
        /// SetCustomAnimators can put them back when a room is resumed.
        /// </summary>
        [JsonProperty]
        Dictionary<string, Hex> _customAnimators = new Dictionary<string, Hex>();
        [JsonProperty]
        public CampaignHelper CampaignHelper;
        /// <summary>
        /// True only for a room that CreateRoom loaded from the save; SetCustomAnimators does
        /// nothing unless it is set.
        /// </summary>
        public bool Set;

        public SinglePlayerRoom()
        {

        }
        
        /// <summary>
        /// Value fields are copied directly and collections are wrapped in new containers; the new
        /// List and Dictionary copies still share their element objects, for example the
        /// List&lt;Card&gt; values in UsedCards.
        /// </summary>
        public override RoomBushido Clone()
        {
            var ret = new SinglePlayerRoom()
            {
                _roundNow = _roundNow,
                _isGameStarted = _isGameStarted,
                _roundTimeOut = _roundTimeOut,
                _uniqRoomId = _uniqRoomId,
                _turnNo = _turnNo,
                _gamePaused = _gamePaused,
                MapTokenManager = MapTokenManager.Clone(),
                GameMode = GameMode,
                _unitsQueue = new List<string>(_unitsQueue),
                _roomEffects = new Dictionary<string, string>(_roomEffects),
                _roomAbilityesApplyed = Utils.Clone(_roomAbilityesApplyed),
                _currentMap = _currentMap.Clone(),
                _isRoundStarted = _isRoundStarted,
                _isUsedOrders = _isUsedOrders,
                _UnitDynamicDatas = Utils.Clone(_UnitDynamicDatas),
                _Statistic = _Statistic.Clone(),
                _roundTime = _roundTime,
                UsedCards = new Dictionary<string, List<Card>>(UsedCards),
                AddedMoral = new Dictionary<string, int>(AddedMoral),
                _staticUnitsQueue = new Dictionary<string, int>(_staticUnitsQueue),
                _playersDatas = new Dictionary<string, InGamePlayerData>(),
                UserDropHelpers = new Dictionary<string, DiceDropHelper>(),
                DamageDealed = new Dictionary<string, int>(DamageDealed),
                _tempUnitInQueue = _tempUnitInQueue,
                _casual = _casual,
                _startRoundTimeStamp = _startRoundTimeStamp,
                SingleRoomData = SingleRoomData.Clone(),
                _hexs = new List<Hex>(_hexs),
                Data = Data.Clone(),
                _completeConditions = new List<string>(_completeConditions),
                _actionDoneOnTurn = new Dictionary<string, int>(_actionDoneOnTurn),
                _customAnimators = new Dictionary<string, Hex>(_customAnimators),
                CampaignHelper = CampaignHelper.Clone(),
                Set = Set
            };
            // Player data and drop helpers start empty in the initializer and are filled here, so
            // that each entry is cloned separately.
            foreach (var dataKey in _playersDatas)
                ret._playersDatas.Add(dataKey.Key, dataKey.Value.Clone());
            foreach (var dataKey in UserDropHelpers)
                ret.UserDropHelpers.Add(dataKey.Key, (DiceDropHelper)dataKey.Value.Clone());
            return ret;
        }
            
        /// <summary>
        /// Runs only for a resumed room. It queues the stored animators and the new-round and
        /// new-turn animations, marks the game started, and pushes the current hand to listeners.
        /// If the selected unit belongs to the local player, it also sends StartNewRound with the
        /// Advanced behaviour.
        /// </summary>
        public void SetCustomAnimators()
        {
            if (Set)
            {
                foreach (var anim in _customAnimators)
                    GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.AddAnimatorToScene, anim.Key, anim.Value);
                GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.ShowNewRound);
                _isGameStarted = true;
                GameEventHolder.Instance.OnHandDeckChange(GetMyHand());
                GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.StartNewTurn);
                if (GetSelectedUnit.OwnerId.Equals(GameState.Instance.MyId))
                {
                    GameState.Instance.ActionSender.SendAction(ActionType.StartNewRound, new IntParams()
                    {
                        Param = (int) CustomBehaviours.Advanced
                    });
                }
            }
        }
            
        /// <summary>
        /// The saved room is reused only when both its campaign and its mission match. Otherwise a
        /// new room is built; for campaign 0, mission 0, a tutorial statistic of -1 is reported
        /// first.
        /// </summary>
        public static SinglePlayerRoom CreateRoom(int campaignId, int missionId)
        {
            // The save is read from the database field named after this class.
            var saveStruct = Service.Instance.DataBase.GetField<CampaignRoomSaveStruct>(nameof(SinglePlayerRoom));
            if (saveStruct != null && saveStruct.CampaignId == campaignId && saveStruct.MissionId == missionId)
            {
                saveStruct.Room.Set = true;
                return saveStruct.Room;
            }
            if (campaignId == 0 && missionId == 0)
                Service.Instance.CrossStatistics.Tutorial( -1);
            var ret = new SinglePlayerRoom();
            ret.createRoom(campaignId, missionId);
            return ret;
        }

        public CampaignData.Mission GetData()
        {
            return Data;
        }


        /// <summary>
        /// Sends StartNewRound with the EasyAi behaviour in two cases: before the game has started,
        /// or on the local player's turn while the battle is unfinished.
        /// </summary>
        public override void SendStartNewRound()
        {
            if ((IsMyTurn()
                 && !BattleFinished)
                || IsGameStarted == false
            )
            {
                GameState.Instance.ActionSender.SendAction(ActionType.StartNewRound, new IntParams()
                {
                    Param = (int) CustomBehaviours.EasyAi
                });
            }
        }

        /// <summary>
        /// Builds all room state from the mission data. Difficulty stays Normal unless the campaign
        /// is a PVEEvent; then the saved difficulty is used, with the player's chosen difficulty as
        /// the fallback. First throws if no campaign has the given id.
        /// </summary>
        private void createRoom(int campaignId, int missionId)
        {
            CampaignHelper = new CampaignHelper();
            var campaignData = CampaignHelper.GetMissionData(campaignId, missionId);
            UsedCards = new Dictionary<string, List<Card>>();
            AddedMoral = new Dictionary<string, int>();
            DamageDealed = new Dictionary<string, int>();
            _completeConditions = new List<string>();
            Data = campaignData;
            var campaignSave = CampaignHelper.GetCampaignSaveStruct(campaignId, missionId);
            Dificulty dificulty = Dificulty.Normal;
            var campaign = Game.I.Campaigns.CampaignsList.First(x => x.CampaignId == campaignId);
            if (campaign.CampaignType == CampaignType.PVEEvent)
            {
                dificulty = campaignSave?.Dificulty ?? Game.I.Me.CampaignDificulty;
            }
            GameMode = BattleType.Single;
            SingleRoomData = new SingleGameData(campaignId, missionId, dificulty);
            ResponseFinishBattle = true;

            _uniqRoomId = GenerateRoomId();
            _unitsQueue.Clear();
            _staticUnitsQueue.Clear();
            _roundNow = 0;

            _isGameStarted = false;

            MapTokenManager = new MapTokenManager();
            MapTokenManager.TurnOff();
            // The local player always takes the left side and the AI the right side.
            _playersDatas.Add(GameState.Instance.MyId, new InGamePlayerData(GameState.Instance.MyId, campaignData.PlayerData.Colors,Game.I.Me.UserName));
            _playersDatas.Add(AIUserID, new InGamePlayerData(AIUserID, campaignData.AIData.Colors,AIUserID));
            _playersDatas[GameState.Instance.MyId].Side = Side.Left;
            _playersDatas[AIUserID].Side = Side.Right;
            UserDropHelpers = new Dictionary<string, DiceDropHelper>();
            UserDropHelpers.Add(GameState.Instance.MyId, new DiceDropHelper(GameState.Instance.MyId, Game.I.Config.ROffset));
            UserDropHelpers.Add(AIUserID, new DiceDropHelper(AIUserID, Game.I.Config.ROffset));

            // Each deck entry's value and key become one Card; the same list is then cleared and
            // refilled for the AI deck.
            List<Card> deckCards = new List<Card>();
            foreach (var deckCard in campaignData.PlayerData.Deck)
            {
                deckCards.Add(new Card(deckCard.Value, deckCard.Key));
            }
            _playersDatas[GameState.Instance.MyId].Deck.InitDeck(deckCards);
            deckCards.Clear();
            foreach (var deckCard in campaignData.AIData.Deck)
            {
                deckCards.Add(new Card(deckCard.Value, deckCard.Key));
            }
            _playersDatas[AIUserID].Deck.InitDeck(deckCards);
            var playerUnits = GetInitUnits(campaignData.PlayerData.Units, GameState.Instance.MyId);
            var botUnits = GetInitUnits(campaignData.AIData.Units, AIUserID);
            // The round time-out is set to the largest int value.
            _roundTimeOut = Int32.MaxValue;
            // The queue is the mission's unit order plus the EndRound marker. Every entry is then
            // added to _staticUnitsQueue with round 0, so a duplicate id in the mission queue
            // makes Add throw.
            _unitsQueue = new List<string>(campaignData.UnitQueue);
            _unitsQueue.Add(EndRound);
            _roundNow = 0;
            foreach (string unitId in _unitsQueue)
            {
                _staticUnitsQueue.Add(unitId, _roundNow);
            }

            // Each unit is placed on the hex stored under the same UniqId in its own side's Units
            // dictionary of the mission data.
            var map = new Dictionary<Unit, Hex>();
            // The map is stored by its index in the global map list, which is found through the
            // mission's map name.
            _currentMap = new MapData(Game.I.Maps.Maps.IndexOf(Game.I.Maps.GetMapByName(campaignData.MapName)));
            foreach(var unit in playerUnits)
                map.Add(unit, campaignData.PlayerData.Units[unit.UniqId].UnitHex);
            foreach (var unit in botUnits)
                map.Add(unit, campaignData.AIData.Units[unit.UniqId].UnitHex);
            _currentMap.InitUnitOnMap(map);
        }

        /// <summary>
        /// Drops a one-shot condition without adding it to _completeConditions, so
        /// IsConditionComplete stays false for it.
        /// </summary>
        public void RemoveCondition(string key)
        {
            Data.Conditions.Remove(key);
        }

        /// <summary>
        /// First pass: when all checks of a one-shot condition pass, it runs the first action whose
        /// key occurs inside the condition key; for example, condition key "win_2" matches action
        /// key "win". The condition is then recorded as complete and removed.
        /// </summary>
        public override void CheckSingleCondition()
        {
            var completeConditions = new List<string>();
            foreach (var Condition in Data.Conditions)
            {
                if (CheckConditionList(Condition.Value))
                {
                    if (Data.Actions.Any(x => Condition.Key.Contains(x.Key)))
                    {
                        GameState.Instance.Logger.Log("Action Do", Condition.Key);
                        DoSinglePlayerAction(Data.Actions.First(x => Condition.Key.Contains(x.Key)).Value);
                    }
                    completeConditions.Add(Condition.Key);
                }
            }

            // Second pass: repeatable conditions stay in the data and run the action stored under
            // exactly the same key, limited by _actionDoneOnTurn.
            foreach (var notDeleteCondition in Data.ConditionsNotDelete)
            {
                if (CheckConditionList(notDeleteCondition.Value))
                {
                    if (Data.Actions.ContainsKey(notDeleteCondition.Key))
                    {
                        // A first-time match stores TurnNo - 1, so the action fires on the turn
                        // the condition is met. For example, a match on turn 3 stores 2, and the
                        // action runs on turn 3 (2 < 3).
                        if (!_actionDoneOnTurn.ContainsKey(notDeleteCondition.Key))
                            _actionDoneOnTurn.Add(notDeleteCondition.Key, TurnNo - 1);
                        // After the action fires, the stored turn equals TurnNo, so another check
                        // in the same turn is skipped; on turn 4 the test 3 < 4 passes and the
                        // action fires again if the condition still holds.
                        if (_actionDoneOnTurn[notDeleteCondition.Key] < TurnNo)
                        {
                            GameState.Instance.Logger.Log("Action Do", notDeleteCondition.Key);
                            _actionDoneOnTurn[notDeleteCondition.Key]=TurnNo;
                            DoSinglePlayerAction(Data.Actions[notDeleteCondition.Key]);
                        }
                    }
                }
            }

            // Completed keys are removed only after the loop, because removing from
            // Data.Conditions while enumerating it would throw.
            foreach (var completeConditionKey in completeConditions)
            {
                _completeConditions.Add(completeConditionKey);
                Data.Conditions.Remove(completeConditionKey);
            }
        }

        void DoSinglePlayerAction(List<CampaignData.ActionData> singleActionDatas)
        {
            foreach (var actionData in singleActionDatas)
            {
                GameState.Instance.SinglePlayerActions.DoAction(actionData);
            }
        }

        /// <summary>
        /// All-of check that stops at the first unmet condition; an empty list counts as met.
        /// </summary>
        bool CheckConditionList(List<CampaignData.ConditionData> value)
        {
            foreach (var conditionData in value)
            {
                if (!SinglePlayerConditionController.IsConditionComplete(conditionData))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Takes the hash of the seconds since the Unix epoch, writes it in hex padded to ten
        /// digits, and appends "Single"; a hash of 0x1A2B gives 0000001A2BSingle.
        /// </summary>
        string GenerateRoomId()
        {
            return $"{DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds.GetHashCode():X10}{"Single"}";
        }

        /// <summary>
        /// Creates one Unit per entry, with the entry key as UniqId and the unitId argument as
        /// OwnerId. Each unit is prepared from its dynamic data, and that data is appended to the
        /// room's _UnitDynamicDatas.
        /// </summary>
        protected List<Unit> GetInitUnits(Dictionary<string, CampaignData.CampainUnitData> unitsDictionary, string unitId)
        {
            var units = new List<Unit>();
            foreach (var dataKey in unitsDictionary)
            {
                var unit = new Unit()
                {
                    UniqId = dataKey.Key,
                    UnitCode = dataKey.Value.UnitDynamic.UnitCode,
                    OwnerId = unitId,
                };
                unit.PrepareForBattle(dataKey.Value.UnitDynamic);
                units.Add(unit);
                _UnitDynamicDatas.Add(dataKey.Value.UnitDynamic);
            }
            return units;
        }

        /// <summary>
        /// True once the map reports that every AI-owned unit is dead.
        /// </summary>
        public override bool PlayerKillAllUnitsAI()
        {
            return GetMap().AllUnitPlayerDie(AIUserID);
        }

        public override bool AllMyUnitsDead()
        {
            return GetMap().AllUnitPlayerDie(GameState.Instance.MyId);
        }

        /// <summary>
        /// Exact-match lookup over the keys completed in the first pass of CheckSingleCondition;
        /// repeatable conditions are never recorded here.
        /// </summary>
        public bool IsConditionComplete(string param)
        {
            return _completeConditions.Any(x => x.Equals(param));
        }

        public bool IsConditionInComplete(string param)
        {
            return !IsConditionComplete(param);
        }

        public void SetVariable(string param1, string param2)
        {
            Data.SetVariable(param1,param2);
        }

        public string GetVariable(string param1)
        {
            return Data.GetVariableValue(param1);
        }

        /// <summary>
        /// Queues a facing change for every unit listed in the mission data on both sides, using
        /// each unit's stored UnitDirection.
        /// </summary>
        public void SetUnitDirections()
        {
            foreach (var unit in Data.PlayerData.Units.Values)
                GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.ChangeUnitViewDirection,
                    unit.UnitDynamic.UniqId, unit.UnitDirection);
            foreach (var unit in Data.AIData.Units.Values)
                GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.ChangeUnitViewDirection,
                    unit.UnitDynamic.UniqId, unit.UnitDirection);
        }
            
        /// <summary>
        /// The first hex registered under a name is kept; later adds with the same name are
        /// ignored.
        /// </summary>
        public void AddCustomAnimator(string animatorName, Hex hex)
        {
            if (!_customAnimators.ContainsKey(animatorName))
                _customAnimators.Add(animatorName, hex);
        }

        public void RemoveCustomAnimator(string animatorName)
        {
            if (_customAnimators.ContainsKey(animatorName))
                _customAnimators.Remove(animatorName);
        }
    }
}
