/*
 * A card instance pairing a definition id with a unique id, passed to the constructor in that
 * order.
 */
namespace Assets.Logic.LogicBushido.Data.Cards
{
    public class Card
    {
        public string StaticId;
        public string UniqId;

        public Card(string id, string uniqId)
        {
            this.StaticId = id;
            this.UniqId = uniqId;
        }
    }
}
