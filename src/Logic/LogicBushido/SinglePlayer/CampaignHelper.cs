/*
 * Runs the state of a single-player campaign across its missions, together with the save records
 * kept for each mission. GetMissionData loads a mission and builds the player's squad. For the
 * first mission the squad comes from the warband; for later missions it comes from the previous
 * mission's save. UpdateByDiff then tunes the enemy side to the chosen difficulty.
 * SaveCampaignProgress records survivors, dead units, revived units, coins and difficulty under
 * the current mission. Each save record is keyed by campaign and mission id, and
 * GetCampaignSaveStruct and SaveCampaignSaveStruct read and write those records. For Normal
 * campaigns both loading and saving stop early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Newtonsoft.Json;
using Assets.Logic.LogicBushido.Tools;
using static Assets.Logic.LogicBushido.Data.CampaignData;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Action;
using Assets.Scripts;
using Assets.Logic.LogicBushido.Map;
using static Assets.Logic.LogicBushido.Data.WarbandData;

namespace Assets.Logic.LogicBushido.SinglePlayer
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CampaignHelper
    {
        /// <summary>
        /// Only members marked JsonProperty are serialized, so _revivedUnits is not persisted with
        /// the helper.
        /// </summary>
        [JsonProperty] private int _campaignId;
        [JsonProperty] private int _missionId;
        [JsonProperty] private Dificulty _currentDificulty;
        [JsonProperty] public Assets.Logic.LogicBushido.Data.CampaignData.Mission CurrentMission;
        /// <summary>
        /// Units revived during the current mission. They are added back into the squad only when
        /// SaveCampaignProgress runs, and the list is cleared each time a non-Normal mission loads.
        /// </summary>
        private List<CampainUnitData> _revivedUnits = new List<CampainUnitData>();

        [JsonProperty] public List<UnitDynamicData> DeadUnits;

        [JsonProperty] public int Coins;

        [JsonProperty] public CampaignType CampaignType;

        public CampaignHelper()
        {
        }

        public int CampaignId
        {
            get { return _campaignId; }
        }

        public int MissionId
        {
            get { return _missionId; }
        }

        public Dificulty CurrentDificulty
        {
            get { return _currentDificulty; }
        }

        public CampaignHelper Clone()
        {
            // MemberwiseClone copies references, so CurrentMission and _revivedUnits stay shared
            // with the original; only DeadUnits is replaced.
            var clone = (CampaignHelper) MemberwiseClone();

            if (DeadUnits != null)
                clone.DeadUnits = DeadUnits.Clone();

            return clone;
        }

        public void ReviveUnit(CampainUnitData unit)
        {
            // DeadUnits must be non-null here. The first mission sets it to null until a later
            // mission loads a save.
            _revivedUnits.Add(unit);
            DeadUnits.RemoveAll(x => x.UniqId.Equals(unit.UnitDynamic.UniqId));
        }

        public bool HaveCoins(int sum)
        {
            // Transaction does not check the balance, so Coins can go below zero unless this is
            // checked first.
            return sum <= Coins;
        }

        public void Transaction(int sum)
        {
            Coins -= sum;
        }

        public void AddCoins(int sum)
        {
            Coins += sum;
        }

        public Assets.Logic.LogicBushido.Data.CampaignData.Mission GetMissionData(int campaignId, int missionId)
        {
            _campaignId = campaignId;
            _missionId = missionId;
            var camp = Game.I.Campaigns.CampaignsList.ElementAtOrDefault(campaignId);
            CurrentMission = camp.Missions.ElementAtOrDefault(missionId).Clone();
            CampaignType = camp.CampaignType;
            // Normal campaigns return the raw mission. Difficulty, the carried squad and enemy
            // tuning are skipped.
            if (camp.CampaignType == CampaignType.Normal)
                return CurrentMission;

            // A reload of the same helper must not carry revivals over from an earlier attempt.
            _revivedUnits.Clear();


            // The first mission starts fresh: no coins, no dead units, and a squad built from the
            // PVE warband.
            if (missionId == 0) //Первая миссия
            {
                Coins = 0;
                DeadUnits = null;
                var nextMissionSaveStruct = GetCampaignSaveStruct(_campaignId, 0);
                if (nextMissionSaveStruct != null)
                {
                    // If mission 0 already has a save, its stored difficulty is reused; otherwise
                    // the player's current setting is used.
                    _currentDificulty = nextMissionSaveStruct.Dificulty;
                }
                else
                {
                    _currentDificulty = Game.I.Me.CampaignDificulty;
                }

                MapStatic map = Game.I.Maps.GetMapByName(CurrentMission.MapName);
                PlayerStartData data = new PlayerStartData();
                data.Units = new Dictionary<string, CampainUnitData>();
                int positionIndex = 0;
                // Получить данные об юнитах
                foreach (var unit_id in Game.I.Me.PVEWarband.UniqId)
                {
                    // Units are placed on the map's right-side default hexes in warband order.
                    // Units beyond the number of hexes are left out. For example, with 4 hexes and
                    // 6 units, only the first 4 join.
                    if (map.DefaultRightPositions.Count > positionIndex)
                    {
                        CampainUnitData unitData = new CampainUnitData();
                        unitData.UnitHex = map.DefaultRightPositions[positionIndex]; //define pos
                        unitData.UnitDynamic = (UnitDynamicData)Game.I.Me.Army.PlayerUnits[unit_id.UniqId].Clone();
                        // Ids are renamed PlayerUnit0, PlayerUnit1, and so on, so saves and the
                        // unit queue refer to these ids rather than to army ids.
                        unitData.UnitDynamic.UniqId = $"PlayerUnit{positionIndex}";
                        positionIndex++;
                        data.Units.Add(unitData.UnitDynamic.UniqId, unitData);
                    }
                }
                // Получить колоду
                data.Deck = new Dictionary<string, string>();
                int i = 0;
                foreach (var card in Game.I.Me.PVEWarband.Cards)
                {
                    // Only cards the army owns are taken, and each card only once, so duplicates
                    // in the warband list are skipped.
                    if (Game.I.Me.Army.PlayerCards.ContainsKey(card) && !data.Deck.ContainsKey(card))
                    {
                        data.Deck.Add(card, Game.I.Me.Army.PlayerCards[card]);
                        i++;
                    }
                }

                // Получить цвета
                data.Colors = new Dictionary<string, string>();
                data.Colors.Add("ArmorBody", Game.I.Me.PVEWarband.BasePaints.ArmorBody);
                data.Colors.Add("ArmorHead", Game.I.Me.PVEWarband.BasePaints.ArmorHead);
                data.Colors.Add("ArmorLegs", Game.I.Me.PVEWarband.BasePaints.ArmorLegs);

                CurrentMission.PlayerData = data;
                UpdateByDiff();
                return CurrentMission;
            }

            //Если очередная миссия - получаем данные о предыдущей

            var previousSave = GetCampaignSaveStruct(_campaignId, _missionId - 1);
            Coins = previousSave.Coins;
            DeadUnits = previousSave.DeadUnits;

            CurrentMission.PlayerData = previousSave.PlayerData;
            _currentDificulty = previousSave.Dificulty;
            if (previousSave.MissionWasStarted)
            {
                GameState.Instance.Logger.Log("Should be restart");
            }

            // The copied record is stored under the current mission with MissionWasStarted set.
            // SaveCampaignProgress overwrites it with the flag cleared, so a set flag means the
            // mission was entered but not finished.
            previousSave.MissionWasStarted = true;
            SaveCampaignSaveStruct(_campaignId, _missionId, previousSave);

            var missionMap = Game.I.Maps.GetMapByName(CurrentMission.MapName);
            int tmp1 = 0;
            foreach (CampainUnitData value in CurrentMission.PlayerData.Units.Values)
            {
                if (missionMap.DefaultRightPositions.Count > tmp1)
                {
                    // Survivors are placed afresh on this map's default hexes, and their extra
                    // stats are reset for the new mission.
                    value.UnitHex = missionMap.DefaultRightPositions[tmp1];
                    value.UnitDynamic.UnitExtraStats = new Dictionary<string, int>();
                    tmp1++;
                }
            }

            UpdateByDiff();
            return CurrentMission;
        }

        public static void ResetCampaign(int campaignId)
        {
            var camp = Game.I.Campaigns.CampaignsList.ElementAtOrDefault(campaignId);
            // Save keys join the two ids as text, so campaign 2 mission 3 is stored as "23".
            for (int i = 0; i < camp.Missions.Count; i++)
            {
                Service.Instance.DataBase.RemoveField($"{campaignId}{i}");
            }

            var data = Game.I.Me.Campaigns.FirstOrDefault(x => x.CampaignId == campaignId);
            if (data != null) data.PassedMission.Clear();

            if (data != null && data.States != null)
            {
                data.States.Clear();
            }

            GameState.Instance.Emiter.RemoveCampaignState(campaignId);
        }

        private void UpdateByDiff()
        {
            // On any difficulty ranked above Normal, every enemy unit gets a very large experience
            // value. Hard raises quality to Rare and Insane raises it to Legend.
            if (_currentDificulty > Dificulty.Normal)
            {
                foreach (var unit in CurrentMission.AIData.Units)
                {
                    unit.Value.UnitDynamic.Experience = 9999999;
                    if (_currentDificulty == Dificulty.Hard)
                    {
                        unit.Value.UnitDynamic.Quality = Quality.Rare;
                    }

                    if (_currentDificulty == Dificulty.Insane)
                    {
                        unit.Value.UnitDynamic.Quality = Quality.Legend;
                    }
                }
            }

            var tmp = new List<string>();
            foreach (var unit in CurrentMission.AIData.Units)
            {
                // An enemy unit stays only if its Hard threshold is no higher than the
                // difficulty's integer value. For example, at value 1 a unit with Hard 2 is
                // removed and a unit with Hard 1 stays.
                if ((int)_currentDificulty < unit.Value.Hard)
                {
                    tmp.Add(unit.Key);
                }
            }

            foreach (var dead in tmp)
            {
                CurrentMission.AIData.Units.Remove(dead);
            }


            // Drops queue entries whose id matches no remaining player or AI unit, so removed
            // enemies and dead squad members do not keep turns.
            CurrentMission.UnitQueue.RemoveAll(x => CurrentMission.PlayerData.Units.Values.All(y => !y.UnitDynamic.UniqId.Equals(x))
                                                                     && CurrentMission.AIData.Units.Values.All(y => !y.UnitDynamic.UniqId.Equals(x)));
        }

        public void SaveCampaignProgress()
        {
            var camp = Game.I.Campaigns.CampaignsList.ElementAtOrDefault(_campaignId);
            if (camp.CampaignType == CampaignType.Normal)
                return;
            var saveStruct = new CampaignSaveStruct();
            if (saveStruct.DeadUnits == null)
                saveStruct.DeadUnits = new List<UnitDynamicData>();
            if (DeadUnits != null)
                saveStruct.DeadUnits.AddRange(DeadUnits);
            saveStruct.MissionWasStarted = false;
            // This is the same object as CurrentMission.PlayerData, so removing dead units below
            // also changes the loaded mission.
            saveStruct.PlayerData = CurrentMission.PlayerData;

            var tmp = new List<string>();
            foreach (var unit in saveStruct.PlayerData.Units)
            {
                // Units the dynamic map reports as dead move from the squad into DeadUnits, added
                // to the dead units already carried in.
                if (GameState.Instance.DynamycMap.IsUnitDie(unit.Value.UnitDynamic.UniqId))
                {
                    tmp.Add(unit.Key);
                    saveStruct.DeadUnits.Add(unit.Value.UnitDynamic);
                }
            }

            foreach (var dead in tmp)
            {
                saveStruct.PlayerData.Units.Remove(dead);
            }


            foreach (var campainUnitData in _revivedUnits)
            {
                // Dictionary.Add throws if a revived unit's id is still in the squad.
                saveStruct.PlayerData.Units.Add(campainUnitData.UnitDynamic.UniqId, campainUnitData);
            }

            saveStruct.Dificulty = _currentDificulty;
            saveStruct.Coins = Coins;
            SaveCampaignSaveStruct(_campaignId, _missionId, saveStruct);

            // The achievement counts only when the last mission of campaign 2, 3 or 4 is finished
            // on Insane.
            if (_currentDificulty == Dificulty.Insane && _missionId == camp.Missions.Count - 1)
            {
                switch (_campaignId)
                {
                    case 2:
                        GameState.Instance.Achievement.ChangeAchieveStats(AchieveStats._cutthroatsComplete, 1);
                        break;
                    case 3:
                        GameState.Instance.Achievement.ChangeAchieveStats(AchieveStats._samuraiComplete, 1);
                        break;
                    case 4:
                        GameState.Instance.Achievement.ChangeAchieveStats(AchieveStats._odavaraComplete, 1);
                        break;
                }
            }

            Service.Instance.DataBase.SaveField($"{_campaignId}{_missionId}", saveStruct);
        }

        public static CampaignSaveStruct GetCampaignSaveStruct(int CampaignId, int MissionId)
        {
            var data = Game.I.Me.Campaigns.FirstOrDefault(x => x.CampaignId == CampaignId);
            // The player's in-memory States take priority, read back through a JSON round trip.
            // The database field is used only when no state exists for that mission.
            if (data != null && data.States != null && data.States.ContainsKey(MissionId))
            {
                string json = data.States[MissionId].ToJson();
                return Utils.FromJson<CampaignSaveStruct>(json);
            }

            return Service.Instance.DataBase.GetField<CampaignSaveStruct>($"{CampaignId}{MissionId}");
        }

        public static void SaveCampaignSaveStruct(int CampaignId, int MissionId, CampaignSaveStruct saveStruct)
        {
            // The record is written to three places: the local database, the emitter, and the
            // player's States, which are created if missing and overwritten per mission.
            Service.Instance.DataBase.SaveField($"{CampaignId}{MissionId}", saveStruct);
            GameState.Instance.Emiter.SaveCampaignState(CampaignId, MissionId, saveStruct);

            var data = Game.I.Me.Campaigns.FirstOrDefault(x => x.CampaignId == CampaignId);
            if (data != null)
            {
                if (data.States == null)
                    data.States = new Dictionary<int, CampaignSaveStruct>();
                if (data.States.ContainsKey(MissionId))
                {
                    data.States[MissionId] = saveStruct;
                }
                else
                {
                    data.States.Add(MissionId, saveStruct);
                }
            }
        }
    }
}
