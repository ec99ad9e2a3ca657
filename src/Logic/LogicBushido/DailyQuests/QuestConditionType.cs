/*
 * Kinds of event a daily quest condition counts, numbered 0 to 17.
 */
namespace Assets.Logic.LogicBushido.DailyQuests
{
    public enum QuestConditionType
    {
        WinBattle = 0,
        UseOrder = 1,
        FarmMoral = 2,
        DamageDeal = 3,
        RaitingWin = 4,
        KillEnemyUnit = 5,
        /// <summary>
        /// No member has value 6, so casting 6 to this enum gives an unnamed value.
        /// </summary>
        UnitBoosterOpen = 7,
        CardBoosterOpen = 8,
        ChangeColor = 9,
        BattleFinished = 10,
        UpdateUnitLvl = 11,
        UseUnitAbilities = 12,
        CompleteGreenWarband = 13,
        EnterOnArena = 14,
        WinArenaBattle = 15,
        CampaignProgress = 16,
        Craft = 17,
    }
}
