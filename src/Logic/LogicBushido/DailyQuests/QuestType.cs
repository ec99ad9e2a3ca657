/*
 * Four quest categories, Start as 0, then Skirmish, Arena and Campaign.
 */
namespace Assets.Logic.LogicBushido.DailyQuests
{
    public enum QuestType
    {
        Start = 0,
        Skirmish = 1,
        Arena = 2,
        Campaign = 3,
    }
}
