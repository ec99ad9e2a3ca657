/*
 * Four buff kind values, 0 to 3, the first two named for a round or a turn.
 */
using Assets.Logic.LogicBushido.Data;

namespace Assets.Logic.LogicBushido.BuffView
{
    public enum BuffType
    {
        OneRoundBuffView = 0,
        OneTurnBuffView = 1,
        WhileHaveSameIdAbility = 2,
        WhileHaveSameIdEffect = 3,
    }
}
