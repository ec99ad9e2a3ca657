/*
 * Spreads step numbers outward from a cell by recursive flood fill, writing each reached
 * neighbour's WaveNum up to maxStepCount steps. Impassable cells, occupied cells and moves between
 * control-zone cells stop the spread.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using static Assets.Logic.LogicBushido.Data.Game;
using Assets.Logic.LogicBushido.Data.Units;
using System.Linq;

namespace Assets.Logic.LogicBushido.PathTools
{
    public static class WaveTools
    {
        public static void FillMapWithUnits(CellData from, int p, int maxStepCount, int unitN)
        {
            if (p > maxStepCount)
            {
                return;
            }

            foreach (var neighbour in from.AllNeighbours())
            {
                // Skips cells already reached in p steps or fewer, so unreached cells must start
                // with a WaveNum above maxStepCount.
                if (neighbour.WaveNum <= p)
                {
                    continue;
                }

                if (neighbour.Passability < 0)
                {
                    neighbour.WaveNum = 999;
                    continue;
                }               

                // An occupied cell gets unitN instead of a step number and is not expanded.
                if (GameState.Instance.CurrentRoom.GetMap().IsUnitOnCell(neighbour))
                {
                    neighbour.WaveNum = unitN;
                    continue;
                }

                // A move from one control-zone cell to another stamps the step but stops the
                // spread there.
                if (from.IsControlZone && neighbour.IsControlZone)
                {
                    neighbour.WaveNum = p;
                    continue;
                }

                neighbour.WaveNum = p;
                FillMapWithUnits(neighbour, p + 1, maxStepCount, unitN);
            }
        }
    }
}
