/*
 * Item record that pairs a string Code with an int Quality.
 */
namespace Assets.Logic.LogicBushido.Data.Shop
{
    public struct ItemData
    {
        public string Code;
        public int Quality;
    }
}
