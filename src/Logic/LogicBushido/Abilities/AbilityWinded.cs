using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Задохнувшийся (Winded)
    ///     Эффект. (Слабость)Агильность выбранной цели устанавливается на 1 сразу и в конце раунда.
    ///     Распространение. (Слабость)Агильность цели остается на 1, независимо от изменений.
    ///     "Устранить" этот слабость выбранной цели, автоматически устанавливает ее "Высокомерие" на 4.
    /// </summary>
    public class AbilityWinded : AbilityOnceOnRound
    {
        /// <summary>
        /// Every round the stat is pulled back to exactly 1, whatever it was.
        /// </summary>
        protected override void OnceOnRoundDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            if (unit.IsLive)
            {
                // Adds the difference needed to reach 1: agility 4 changes by -3, and agility 0
                // changes by +1.
                unit.ChangeGameStat("Agility", -(unit.GetGameStat("Agility") - 1));
            }
        }
    }
}
