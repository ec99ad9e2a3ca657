/*
 * Five card targeting modes, 0 to 4, with NoTargetSelect as the zero default.
 */
using System;

namespace Assets.Logic.LogicBushido.Data.Cards
{
    public enum CardTargetType
    {
        NoTargetSelect = 0,
        MeleeEnemy = 1,
        Range = 2,
        All = 3,
        Hex = 4,
    }
}
