/*
 * Defines the data model for scripted campaigns: a list of Campaign entries, each holding
 * Missions. Each Mission carries a map name, start data for the player and the AI, a unit queue,
 * string-keyed lists of conditions and actions, and string mission variables. Conditions and
 * actions pair an enum kind with an untyped Data payload, and the small classes here are the
 * payload shapes those fields can hold. Mission is a struct whose containers are reference types,
 * so copies share state until Clone is used, and Clone copies only the outer containers.
 */
namespace Assets.Logic.LogicBushido.Data
{
    using Assets.Logic.LogicBushido.Abilities;
    using Assets.Logic.LogicBushido.Data.Units;
    using Assets.Logic.LogicBushido.Map;
    using Assets.Logic.LogicBushido.Tools;
    using System.Collections.Generic;

    public class CampaignData
    {
        /// <summary>
        /// Top-level list of campaigns; nothing here creates it, so it is null until assigned.
        /// </summary>
        public List<Campaign> CampaignsList;

        /// <summary>
        /// Kinds of scripted steps a mission can run. Members take implicit values from zero in
        /// declaration order, so inserting one anywhere but the end changes the number of every
        /// member after it.
        /// </summary>
        public enum CampainActionType
        {
            MoveCameraToUnit,
            ShowDialog,
            FinishMission,
            LoseMission,
            AddAnimationToScene,
            ShowDialogOnAnimator,
            PlayAnimationOnAnimator,
            MoveCameraToHex,
            GuideBookOpenOnPage,
            RemoveAnimatorFromScene,
            AddUnitToMap,
            MoveUnit,
            RemoveUnitFromMap,
            PauseGame,
            UnPauseGame,
            StartNewRound,
            IsUnitInjured,
            ChangeUnitViewDirection,
            DeleteDescription,
            DeleteUnitFromQueue,
            AddUnitToQueue,
            GiveMoral,
            ChangeUnitName,
            AddAbilityToUnit,
            RemoveAbilityFromUnit,
            AddUnitUnitCard,
            RemoveUnitCard,
            SetVariableInQueue,
            ShowRandomDialog,
            StartNewRoundIfSomeAction,
            SetVariable,
            HighLightHex,
            RemoveHighLight,
            CheckSingleCondition,
            OpenTutorialWindow,
            Pause,
            OpenCharInfoWindow,
            CloseCharInfoWindow,
            ZoomOutCamera,
            HideStartNewRoundWindow,
            ClearAllUnit,
            KickAnimationUnit,
            ShowBlackScreen,
            HideBlackScreen,
            KillUnit,
            MoveCustomAnimator,
            ChangeUnit,
            ShowCampaignOnDev,
            AddUnitToMapByHard,
            CreateMapObject,
            DeleteMapObject,
            CampaignShopOpen,
            CampaignEndWindowOpen,
            ReInitToNewStaticMap,
            AddMapToken,
            ShowDialogOnMyRandomUnit,
            ChangeUnitHex
        }

        /// <summary>
        /// Kinds of checks a mission condition can make; as with the action kinds, the values are
        /// implicit and follow declaration order.
        /// </summary>
        public enum ConditionType
        {
            IsUnitDead,
            IsRoundStarted,
            IsTurnStarted,
            IsPlayerKillAllUnitsAI,
            IsAllMyUnitsDead,
            IsUnitOnHex,
            IsUnitInjured,
            IsUnitFullHp,
            IsUserCardUsed,
            IsConditionComplete,
            IsConditionInComplete,
            IsVariableValue,
            IsNeighbor,
            IsUserConcreteCardUsed,
            CheckStat,
            IsUserConcreteCardNotUsed,
            IsAttack,
            IsAllyUnitOnHex
        }

        /// <summary>
        /// One mission's full setup and script. Because this is a struct, assigning it copies the
        /// fields, but the lists and dictionaries they point to stay shared between the copies.
        /// </summary>
        public struct Mission
        {
            public string MapName;

            public PlayerStartData PlayerData;

            public PlayerStartData AIData;

            public List<string> UnitQueue;

            public Dictionary<string, List<ConditionData>> Conditions;

            public Dictionary<string, List<ConditionData>> ConditionsNotDelete;

            public Dictionary<string, List<ActionData>> Actions;

            /// <summary>
            /// Named string values that mission scripts read and write through SetVariable and
            /// GetVariableValue; Clone makes sure the copy's dictionary is not null.
            /// </summary>
            public Dictionary<string, string> MissionVariable;

            public Vec2 CoordsOnDeck;

            public MissionPath Path;

            public MissionScene CutScene;

            public string RewardId;

            public string NameCode;

            /// <summary>
            /// Returns a copy with new UnitQueue, Conditions, ConditionsNotDelete, MissionVariable
            /// and Actions containers, so adding or removing keys or queue entries on the copy
            /// leaves this mission untouched. The lists stored as dictionary values, the
            /// dictionaries inside PlayerData and AIData, Path.Points and CutScene are still the
            /// same objects in both missions. A null ConditionsNotDelete or MissionVariable becomes
            /// an empty dictionary, while a null UnitQueue, Conditions or Actions makes the copy
            /// constructor throw ArgumentNullException.
            /// </summary>
            public Mission Clone()
            {
                return new Mission
                {
                    PlayerData = this.PlayerData,
                    MapName = this.MapName,
                    AIData = this.AIData,
                    UnitQueue = new List<string>(this.UnitQueue),
                    Conditions = new Dictionary<string, List<ConditionData>>(this.Conditions),
                    ConditionsNotDelete = (this.ConditionsNotDelete == null) ? new Dictionary<string, List<ConditionData>>() : new Dictionary<string, List<ConditionData>>(this.ConditionsNotDelete),
                    MissionVariable = (this.MissionVariable == null) ? new Dictionary<string, string>() : new Dictionary<string, string>(this.MissionVariable),
                    Actions = new Dictionary<string, List<ActionData>>(this.Actions),
                    CoordsOnDeck = this.CoordsOnDeck,
                    Path = this.Path,
                    RewardId = this.RewardId,
                    NameCode = this.NameCode,
                    CutScene = this.CutScene
                };
            }

            /// <summary>
            /// Adds the variable or overwrites it, so setting the same name twice keeps only the
            /// last value. The write goes into the shared dictionary, so every copy of this struct
            /// not made by Clone sees it; a null MissionVariable throws.
            /// </summary>
            public void SetVariable(string name, string value)
            {
                if (!this.MissionVariable.ContainsKey(name))
                {
                    this.MissionVariable.Add(name, value);
                }
                else
                {
                    this.MissionVariable[name] = value;
                }
            }

            /// <summary>
            /// Returns string.Empty for an unknown name, so a missing variable and one stored as an
            /// empty string read the same.
            /// </summary>
            public string GetVariableValue(string name)
            {
                if (!this.MissionVariable.ContainsKey(name))
                {
                    return string.Empty;
                }
                return this.MissionVariable[name];
            }
        }

        /// <summary>
        /// Placement and state of one campaign unit: its hex, an int facing, a Hard value and its
        /// dynamic unit data.
        /// </summary>
        public class CampainUnitData
        {
            public Hex UnitHex;

            public int UnitDirection;

            public int Hard;

            public UnitDynamicData UnitDynamic;
        }

        /// <summary>
        /// A condition entry: the kind to check and an untyped payload that a reader gets back as a
        /// payload class only by casting.
        /// </summary>
        public class ConditionData
        {
            public ConditionType conditionType;

            public object Data;
        }

        /// <summary>
        /// An action entry built the same way: a kind plus an object payload.
        /// </summary>
        public class ActionData
        {
            public CampainActionType actionType;

            public object Data;
        }

        public class PlayerConditionData
        {
            public string UnitId;

            public int RoundNumber;
        }

        public class UnitOnHexConditionData
        {
            public string UniqId;

            public Hex Hex;
        }

        public class UnitConditionData
        {
            public string UniqId;
        }

        public class PlayerActionData
        {
            public string UnitId;

            public string DialogCode;

            public float Duration;
        }

        public class AddAnimationData
        {
            public Hex Hex;

            public string AnimatorName;
        }

        public class CreateMapObjectData
        {
            public Hex Hex;

            public string Name;
        }

        public class EndWindowData
        {
            public bool Winner;

            public int Coins;
        }

        public class HexData
        {
            public Hex Hex;
        }

        public class MapTokenData
        {
            public int TokenType;

            public Hex Hex;
        }

        public class GuideBookOpenData
        {
            public int Page;
        }

        public class PlayAnimationOnAnimatorData
        {
            public string AnimatorName;

            public string AnimationName;
        }

        public class TwoStringParamData
        {
            public string Param1;

            public string Param2;
        }

        public class TutorialWindowData
        {
            public TutorialWindowType Param1;

            public object Param2;

            public string Param3;

            public string Param4;
        }

        public class StringAndListParamData
        {
            public string Param1;

            public List<string> Param2;
        }

        public class StringIntParams
        {
            public string Param1;

            public int Param2;
        }

        public class UnitDirectionData
        {
            public string UniqId;

            public int Direction;
        }

        /// <summary>
        /// Cut scene description: an animation name and timed text lines, each with a duration and
        /// AddX/AddY offsets.
        /// </summary>
        public class MissionScene
        {
            public string AnimationName;

            public List<MissionText> Texts;

            public struct MissionText
            {
                public float Duration;

                public string Text;

                public float AddX;

                public float AddY;
            }
        }

        /// <summary>
        /// One campaign: its missions in list order, display name, background image name, numeric
        /// id, type and a list of restrictions.
        /// </summary>
        public struct Campaign
        {
            public List<Mission> Missions;

            public string CampaignName;

            public string MapBackImageName;

            public int CampaignId;

            public CampaignType CampaignType;

            public List<CampaignRestriction> Restrictions;
        }

        public struct CampaignRestriction
        {
            public int Type;

            public object Data;
        }

        public struct MissionPath
        {
            public int Direction;

            public List<Vec2> Points;
        }

        /// <summary>
        /// Start setup for one side: units keyed by string id, plus deck and color maps from string
        /// to string. As a struct holding only references, copying it shares all three
        /// dictionaries.
        /// </summary>
        public struct PlayerStartData
        {
            public Dictionary<string, CampainUnitData> Units;

            public Dictionary<string, string> Deck;

            public Dictionary<string, string> Colors;
        }
    }
}
