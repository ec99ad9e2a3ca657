/*
 * Card ids for one warband; WarbandId is -1 until set.
 */
using System.Collections.Generic;
namespace Assets.Logic.LogicBushido.Data.GetterData
{
    public class GetterWarbandCardsData
    {
        public List<string> Cards;

        public int WarbandId = -1;
    }
}
