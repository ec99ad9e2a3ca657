namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Icon that HexInfoController shows over a hex.
    /// </summary>
    public enum HexInfoType
    {
        BlockDamage,
        ClearShot,
        NoShot,
        CardAlly,
        CardEnemy,
        CardAll,
        Emote
    }
}
