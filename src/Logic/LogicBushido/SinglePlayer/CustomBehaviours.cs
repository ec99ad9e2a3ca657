namespace Assets.Logic.LogicBushido.SinglePlayer
{
    /// <summary>
    /// Which computer behaviour a single-player room starts a round with; sent as the StartNewRound
    /// IntParams.Param.
    /// </summary>
    public enum CustomBehaviours
    {
        EasyAi,
        Advanced
    }
}
