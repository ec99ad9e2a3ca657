/*
 * Static validation settings, with one entry: the rule for player names.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;

namespace Assets.Logic.LogicBushido.Data
{
    public class StaticValidData
    {
        /// <summary>
        /// Валидация имени игрока
        /// </summary>
        public ValidStruct UserName;
    }
}
