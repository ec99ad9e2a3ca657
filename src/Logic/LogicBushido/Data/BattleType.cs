/*
 * Five battle modes numbered 0 to 4, with Skirmish first and Single last.
 */
using System;

namespace Assets.Logic.LogicBushido.Data
{
    public enum BattleType
    {
        Skirmish = 0,
        Friend = 1,
        Arena = 2,
        Casual = 3,
        Single = 4,
    }
}
