/*
 * Converts between hex map coordinates and positions in this map object's space, and searches for
 * free hexes where dice can be dropped. Map and DynamycMap read the current room from GameState on
 * each access, so they are valid only while a room is loaded. Start stores the component in the
 * static I. HexToWorld and WorldToHex share the HexR, HexS and HexH constants and are meant to
 * invert each other, with odd rows shifted half a cell to the right and Y negated.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Tools;
using UnityEngine;

namespace Assets.Scripts.Common
{
    public class MapViewHelper : MonoBehaviour
    {
        /// <summary>
        /// Static map definition looked up by the MapDataId of the current room's dynamic map.
        /// </summary>
        protected MapStatic Map
        {
            get
            {
                return Game.I.Maps.Maps[GameState.Instance.CurrentRoom.GetMap().MapDataId];
            }
        }

        protected MapData DynamycMap
        {
            get
            {
                return GameState.Instance.CurrentRoom.GetMap();
            }
        }

        #region СОЗДАНИЕ

        /// <summary>
        /// Cells are 2*HexR = 150 units apart in x and HexS+HexH = 80 apart in y; HexH/HexR is the
        /// slope of the hex's slanted edges used in WorldToHex.
        /// </summary>
        static float HexS = 54f;
        static float HexH = 26f;
        static float HexR = 75f;

        public Camera UiCam;
        public RectTransform GameCanvas;

        public SpriteRenderer[] MapBacks;
        public SpriteRenderer[] MapBorderImages;
        public SpriteRenderer[] MapBackImages;


        public Transform ObjectsRoot;
        public CameraController GameCamera;
        #endregion

        public static MapViewHelper I;

        void Start()
        {
            I = this;
        }

        #region Процедуры для доступа к ячейкам и токенам
        //================================== COORD ======================================

        /// <summary>
        /// Преобразует гексовые координаты в игровую сетку
        /// </summary>
        /// <param name="hex">Hexogon type cordinate</param>
        /// <returns></returns>
        public static Vector3 HexToWorld(Hex hex, float z = 0f)
        {
            if (hex == null)
                return Vector3.zero;
            // Odd rows are moved right by HexR, and y falls 80 per row; for example hex (2,3)
            // gives x = 2*2*75 + 1*75 = 375 and y = -3*80 = -240.
            return new Vector3
            {
                x = hex.X * 2 * HexR + (Mathf.RoundToInt(hex.Y) & 1) * HexR,
                y = -hex.Y * (HexH + HexS),
                z = z
            };
        }

        /// <summary>
        /// Find empty hex for UnitDrop
        /// </summary>
        /// <param name="hex">Hexogon type cordinate</param>
        /// <returns></returns>
        public Hex GetHexForDropDice(Hex hex, bool useLeftSearch)
        {
            // A null hex is only logged; an invalid hex or one with no cell is returned unchanged.
            if (hex == null)
                Debug.LogError("GetHexForDropDice - hex==null");
            if (!MapStatic.IsHexValid(hex))
                return hex;
            var cell = DynamycMap.GetCell(hex);
            if (cell == null)
                return hex;

            var neighbours = useLeftSearch ? cell.GetLeftNeighboursHexs() : cell.GetRightNeighboursHexs();

            // First looks for a neighbour on the chosen side that is fully passable and has no
            // token.
            foreach (var hexn in neighbours)
            {
                if (DynamycMap.IsFullPassability(hexn) && GameState.Instance.CurrentRoom.MapTokenManager.FreeFromToken(hexn))
                    return hexn;
            }

            // If no neighbour is free, the search recurses from each neighbour in order; a result
            // different from that neighbour means a free hex was found further out.
            foreach (var hexn in neighbours)
            {
                var hexres = GetHexForDropDice(hexn, useLeftSearch);
                if (hexn != hexres)
                    return hexres;
            }

            // Returning the input hex tells the recursive caller that nothing was found from here.
            return hex;
        }

        /// <summary>
        /// Breadth-first wave from the start cell's neighbours on the chosen side. Every reached
        /// cell is marked, and each fully passable one becomes a candidate. A candidate is kept
        /// only if none of its three cells below (two in the next row, one two rows down) exists
        /// and is not fully passable. Returns the first kept candidate in wave order, the given hex
        /// if none is kept, or null if the start cell is missing.
        /// </summary>
        public Hex GetHexForDropDice2(Hex hex, bool useLeftSearch)
        {
            var cell = DynamycMap.GetCell(hex);
            if (cell == null)
                return null;

            var neighbours = useLeftSearch ? cell.GetLeftNeighboursHexs() : cell.GetRightNeighboursHexs();

            // Offsets to the two cells in the next row and the cell two rows down; the next-row x
            // shift depends on row parity because odd rows are offset.
            List<Hex> evenHexs = new List<Hex>
            { new Hex(-1, +1), new Hex(+0, +1), new Hex(0, 2) };
            List<Hex> oddHexs = new List<Hex>
            { new Hex(+0, +1), new Hex(+1, +1), new Hex(0, 2) };

            // WaveNum -1 marks an unvisited cell; 999 on the start cell keeps the wave from going
            // back into it. WaveNum is not reset here, so marks stay on the cells after the call.
            cell.WaveNum = 999;
            List<Hex> queueList = new List<Hex>();
            List<Hex> passWaveList = new List<Hex>();
            foreach (var n in neighbours)
            {
                Hex his = new Hex(n.X, n.Y);
                queueList.Add(his);
            }

            while (queueList.Count > 0)
            {
                var wcell = DynamycMap.GetCell(queueList[0]);
                // Each cell is expanded only once because it leaves -1 here. Impassable cells are
                // marked 999 but still spread the wave, so it crosses them until no cell is found.
                if (wcell != null && wcell.WaveNum == -1)
                {
                    wcell.WaveNum = wcell.IsFullPassability ? 1 : 999;
                    if (wcell.WaveNum == 1)
                        passWaveList.Add(wcell.Hex);

                    // Neighbour offsets depend on row parity (Y % 2) and on the side chosen for
                    // the search.
                    neighbours = wcell.Hex.Y % 2 == 0 ?
                        useLeftSearch ? CellData.EvenLeftNeighbours : CellData.EvenRightNeighbours :
                        useLeftSearch ? CellData.OddLeftNeighbours : CellData.OddRightNeighbours;

                    foreach (var n in neighbours)
                    {
                        queueList.Add(new Hex(wcell.Hex.X + n.X, wcell.Hex.Y + n.Y));
                    }
                }
                queueList.RemoveAt(0);
            }

            List<Hex> final = new List<Hex>();
            foreach (var p in passWaveList)
            {
                List<Hex> deltaList = p.Y % 2 == 0 ? evenHexs : oddHexs;
                var pcell = DynamycMap.GetCell(p);
                // Marked 2 as a candidate, then set back to -1 as soon as one existing cell below
                // it is not fully passable; cells off the map are ignored.
                pcell.WaveNum = 2;
                foreach (var delta in deltaList)
                {
                    var sideCell = DynamycMap.GetCell(new Hex(p.X + delta.X, p.Y + delta.Y));
                    if (sideCell == null)
                        continue;
                    if (!sideCell.IsFullPassability)
                    {
                        pcell.WaveNum = -1;
                        break;
                    }
                }
                if (pcell.WaveNum == 2) final.Add(pcell.Hex);
            }

            return final.Count > 0 ? final[0] : hex;
        }

        /// <summary>
        /// Turns a screen point into a hex: UiCam gives a world point, which is moved into this
        /// object's local space. Rounding picks a rough cell, and the slanted edge tests then
        /// correct it.
        /// </summary>
        public Hex WorldToHex(Vector2 world)
        {
            Hex hex = new Hex();
            var local = (Vector2)transform.InverseTransformPoint(UiCam.ScreenToWorldPoint(world));

            // Rough column and row: local x divided by the 150-unit cell width and local y by the
            // 80-unit row step, each rounded.
            int tempX = Mathf.RoundToInt(local.x / (float)(HexR * 2f));
            int tempY = Mathf.RoundToInt(local.y / (float)(HexS + HexH));
            int tempXX = Mathf.RoundToInt(local.x - tempX * (float)(HexR * 2f) + (float)HexR);
            int tempYY = Mathf.RoundToInt(tempY * (float)(HexS + HexH) + (float)(HexS + HexH) / 2f - local.y);

            float sloap = (float)HexH / (float)HexR;
            hex.X = tempX;
            hex.Y = tempY;

            // Odd rows are shifted half a cell, so a point in the slanted top corners belongs to
            // the row above or to the cell on the left.
            if ((tempY & 1) == 1)
            {
                if (tempXX >= HexR)
                {
                    if (tempYY < 2.0f * HexH - tempXX * sloap)
                    {
                        hex.Y += 1;
                    }
                }
                else
                {
                    if (tempYY < tempXX * sloap)
                    {
                        hex.Y += 1;
                    }
                    else
                    {
                        hex.X -= 1;
                    }
                }
            }
            else
            {
                // In even rows the top-left and top-right triangles go to the neighbouring row; at
                // local (0,0) neither 40 < 0 test passes, so the hex stays (0,0).
                if (tempYY < HexH - tempXX * sloap)
                {
                    hex.X -= 1;
                    hex.Y += 1;
                }
                if (tempYY < -HexH + tempXX * sloap)
                {
                    hex.Y += 1;
                }
            }
            // Row numbers grow downward while local y grows upward, matching the negated y in
            // HexToWorld.
            hex.Y *= -1;
            return hex;
        }
        #endregion
    }
}
