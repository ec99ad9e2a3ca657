/*
 * An empty class with no fields or methods.
 */
namespace Assets.Logic.LogicBushido.Data.Cards
{
    public class CardData
    {
    }
}
