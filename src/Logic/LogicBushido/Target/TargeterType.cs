namespace Assets.Logic.LogicBushido.Target
{
    /// <summary>
    /// How a unit picks its attack targets. Standart is the default a unit returns to when a
    /// restriction ends.
    /// </summary>
    public enum TargeterType
    {
        Standart,
        Melee,
        Listed,
        NoTarget
    }
}
