namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Cursor look: the standard one, or the one shown while a card's target is chosen.
    /// </summary>
    public enum CursorType
    {
        Standart,
        Card
    }
}
