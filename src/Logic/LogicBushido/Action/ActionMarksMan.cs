using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Views;
using System.Linq;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionMarksMan : ActionShootUnit
    {
        public ActionMarksMan(ActionType type, object data) : base(type, data) { }

        /// <summary>
        /// Morale is granted only when at least one die shows 4 or more. How many such dice there
        /// are does not change the amount; only the count-above-zero test matters.
        /// </summary>
        protected override void RecalculateMoral(Dice dice, Unit unit)
        {
            // Example: a result of {2, 4, 6} gives magMoral 2, and a result of {1, 3} gives 0,
            // which skips the morale award.
            var magMoral = dice.Result.Count(n => n > 3);
            var moral = 0;

            if (magMoral > 0)
                moral = GameState.Instance.CurrentRoom.CalcNewMoral(4 + dice.Moral);

            // CalcNewMoral may return zero or less, in which case no fly text is shown and no
            // morale is added.
            if (moral > 0)
            {
                FlyTextParam.Add(new BushidoAction.FlyTextParams(moral, map.GetUnitHex(unit.UniqId), ImageTypeE.Moral));
                GameState.Instance.CurrentRoom.AddMoral(moral, unit);
            }
        }
    }
}
