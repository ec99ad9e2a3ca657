/*
 * Single-query contract: given a BuffViewData, the implementer answers whether that buff view
 * should be deleted.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.MapTokens;
using UnityEngine;

namespace Assets.Logic.LogicBushido.BuffView
{
    public interface BuffView
    {
        bool IsNeedToDelete(BuffViewData Data);
    }
}
