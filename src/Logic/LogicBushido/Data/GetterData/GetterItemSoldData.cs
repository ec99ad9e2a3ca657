/*
 * Three result shapes: one item sold for coins, one item broken into dust, and a collection of ids
 * sold for coins. Each tags the item kind with GameItem.Type.
 */
namespace Assets.Logic.LogicBushido.Data.GetterData
{
    public class GetterItemSoldData
    {
        public string ItemId;
        public int Coins;
        public GameItem.Type Type;
    }

    public class GetterItemBrokeData
    {
        public string ItemId;
        public int Dust;
        public GameItem.Type Type;
    }

    public class CollectionSoldData
    {
        public System.Collections.Generic.List<string> ItemIds;
        public int Coins;
        public GameItem.Type Type;
    }
}
