/*
 * Pairs a booster id with the list of shop items returned for activating it.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data.Shop;

namespace Assets.Logic.LogicBushido.Data.GetterData
{
    public class GetterActivateBoosterData
    {
        public List<ShopItemData> Items;
        public string BoosterId;
    }
}
