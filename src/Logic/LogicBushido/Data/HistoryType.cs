/*
 * Three history source kinds, matching the argument kinds of the three
 * IHistoryManager.StartNewHistory overloads.
 */
using System;

namespace Assets.Logic.LogicBushido.Data
{
    public enum HistoryType
    {
        Action = 0,
        Ability = 1,
        MapToken = 2,
    }
}
