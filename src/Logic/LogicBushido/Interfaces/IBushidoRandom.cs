/*
 * Provides two Next overloads shaped like System.Random's: a min-max range and an upper bound
 * alone. Whether bounds are inclusive depends on each implementation.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using static Assets.Logic.LogicBushido.Data.CampaignData;
using Assets.Logic.LogicBushido.Data.GameReplay;
using Assets.Logic.LogicBushido.Data.Shop;
using Assets.Logic.LogicBushido.Data.Units;
using UnityEngine;

namespace Assets.Logic.LogicBushido.Interfaces
{
    public interface IBushidoRandom
    {
        int Next(int minValue, int maxValue);
        int Next(int maxValue);
    }
}
