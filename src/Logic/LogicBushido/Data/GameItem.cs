/*
 * Lists the kinds of game item (unit, card and paint), numbered from 0 and used to tag item sale
 * and break results.
 */
using System;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Shop;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Data
{
    public class GameItem
    {
		public enum Type
		{
			UNIT = 0,
			CARD,
			PAINT
		}

    }
}
