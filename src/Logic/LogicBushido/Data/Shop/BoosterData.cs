/*
 * Data shapes for the shop: a booster offer with id, count, type, cost and an optional order id,
 * and a shop item with rarity, reward type, item data and an optional id.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Units;
using JetBrains.Annotations;

namespace Assets.Logic.LogicBushido.Data.Shop
{
    public class BoosterData
    {
        /// <summary>
        /// Уник ИД бустера
        /// </summary>
        public string id;
        public int Count;

        public BoosterType BoosterType;
        /// <summary>
        /// Стоимость бустера
        /// </summary>
        public BoosterCostData Cost;

        /// <summary>
        /// Идентификатор заказа
        /// </summary>
        [CanBeNull]
        public string PurchaseId;
    }

    public class ShopItemData
    {
        public Rarity Rarity;

        public RewardType Type;

        public ItemData Data;

        [CanBeNull]
        public string Id;

    }
}
