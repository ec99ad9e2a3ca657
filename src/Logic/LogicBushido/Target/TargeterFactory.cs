namespace Assets.Logic.LogicBushido.Target
{
    /// <summary>
    /// Builds the targeter for a unit's targeter type and data (GameState.TargeterFactory).
    /// </summary>
    public interface TargeterFactory
    {
        UnitTargeter GetTargeter(TargeterType type, TargetData data);
    }
}
