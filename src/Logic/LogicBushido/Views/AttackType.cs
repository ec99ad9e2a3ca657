namespace Assets.Logic.LogicBushido.Views
{
    /// <summary>
    /// How an attack is shown: No (the plain kick or shot), the ability strikes Abx/Aby/Abz and
    /// their shot forms, and the kinds the client's animations use. No comes first, so a
    /// KickActionParams that does not set attackType means a plain attack.
    /// </summary>
    public enum AttackType
    {
        No,
        Abx,
        Aby,
        Abz,
        ShootAbx,
        ShootAby,
        ShootAbz,
        Melee,
        Range,
        Hail,
        Death
    }
}
