/*
 * Plain data classes for daily quests. DailyQuestStatic holds a quest's fixed definition,
 * QuestsTypeStatic holds the settings of a quest type, and DailyQuest and PlayerQuests hold a
 * player's current quest state. None of them has any behaviour of its own.
 */
namespace Assets.Logic.LogicBushido.DailyQuests{
    public class DailyQuest
    {
        public string QuestId;
        public int ConditionCounter;
        public System.DateTime Date;
        public bool Update;
    }

    public class PlayerQuests
    {
        public int Type;
        public DailyQuest Current;
        public string LastQuestId;
    }

    public class DailyQuestStatic
    {
        public string QuestId;
        public QuestType Type;
        public QuestConditionType ConditionType;
        public int CounterToComplete;
        public int RewardType;
        public int RewardData;
        public int QueuePosition;
        public string QuestName;
        public string QuestDescription;
    }

    public class QuestsTypeStatic
    {
        public QuestType Type; 
        public bool CanReplace;
        public string ImageName;
    }
}
