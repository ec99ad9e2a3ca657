/*
 * Seventeen buff view identifiers with contiguous values 0 to 16, most of them using the
 * icon_fstat_ prefix.
 */
namespace Assets.Logic.LogicBushido.BuffView
{
    public enum BuffViewType
    {
        icon_fstat_buff = 0,
        icon_fstat_debuff = 1,
        /// <summary>
        /// MoveBuff and MoveDebuff are the only members without the icon_fstat_ prefix.
        /// </summary>
        MoveBuff = 2,
        MoveDebuff = 3,
        icon_fstat_agilityboost = 4,
        icon_fstat_confused = 5,
        icon_fstat_diceboost = 6,
        icon_fstat_dicepenalty = 7,
        icon_fstat_moraleboost = 8,
        icon_fstat_surrounded = 9,
        icon_fstat_outnumbered = 10,
        icon_fstat_gundown = 11,
        icon_fstat_snake = 12,
        icon_fstat_shield = 13,
        icon_fstat_keeneye = 14,
        icon_fstat_poison = 15,
        icon_fstat_kunoichi = 16,
    }
}
