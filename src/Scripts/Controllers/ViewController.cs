/*
 * Base class for map views. It exposes the map's sprites, cameras and canvas through
 * MapViewHelper.I, and the static and dynamic map through GameState. It turns left clicks into
 * first-click and double-click callbacks for subclasses to override. Clicks count only during the
 * player's own round while ViewState is Waiting. A click then becomes a hex, which is compared
 * with the stored last hex. Any other state, and every new round start, clears the stored hex.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Common;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    public class ViewController : GameMapEventHolder
    {
        /// <summary>
        /// Static, so all view controllers share it; OnLeftClick acts on hexes only while it is
        /// Waiting.
        /// </summary>
        public static ViewState ViewState;

        protected SpriteRenderer[] MapBacks
        {
            get { return MapViewHelper.I.MapBacks; }
        }

        protected SpriteRenderer[] MapBorderImages
        {
            get { return MapViewHelper.I.MapBorderImages; }
        }

        protected SpriteRenderer[] MapBackImages
        {
            get { return MapViewHelper.I.MapBackImages; }
        }

        public Transform ObjectsRoot
        {
            get { return MapViewHelper.I.ObjectsRoot; }
        }

        public Camera UiCam
        {
            get { return MapViewHelper.I.UiCam; }
        }

        public CameraController GameCamera
        {
            get { return MapViewHelper.I.GameCamera; }
        }

        public RectTransform GameCanvas
        {
            get { return MapViewHelper.I.GameCanvas; }
        }

        public UnitView SelectedUnit
        {
            get
            {
                // Null when the room's selected unit id has no entry in the shared unit
                // dictionary.
                return !_units.ContainsKey(GameState.Instance.CurrentRoom.SelectedUnit)
                    ? null
                    : _units[GameState.Instance.CurrentRoom.SelectedUnit];
            }
        }

        protected MapStatic Map
        {
            get { return GameState.Instance.Map; }

        }

        protected MapData DynamycMap
        {
            get { return GameState.Instance.DynamycMap; }
        }

        public Vector3 HexToWorld(Hex hex, float z = 0f)
        {
            return MapViewHelper.HexToWorld(hex, z);
        }

        protected Hex GetHexForDropDice(Hex hex, bool useLeftSearch)
        {
            return MapViewHelper.I.GetHexForDropDice(hex, useLeftSearch);
        }

        public Hex WorldToHex(Vector2 world)
        {
            return MapViewHelper.I.WorldToHex(world);
        }

        /// <summary>
        /// Static unit views keyed by unit id, shared by every controller instance.
        /// </summary>
        protected static Dictionary<string, UnitView> _units;

        protected override void OnLeftClick(Vector3 position)
        {
            if (GameState.Instance.State == GameState.States.MyRound && ViewState == ViewState.Waiting)
            {
                Hex clickedHex = WorldToHex(position);
                // && binds tighter than ||, so a non-null Map alone lets the click through, even
                // if clickedHex is null or invalid; HexDoubleClick overrides must check the hex
                // themselves.
                if (Map != null || clickedHex != null && MapStatic.IsHexValid(clickedHex))
                {
                    // A double click has no time limit: clicks on A, B, B give first, first,
                    // double, however far apart.
                    if (_lastClickedHex != null && clickedHex == _lastClickedHex)
                    {
                        HexDoubleClick(clickedHex);
                        // Reset so a third click on the same hex counts as a first click again.
                        _lastClickedHex = null;
                    }
                    else
                    {
                        _lastClickedHex = clickedHex;
                        HexFirstClick(clickedHex);
                    }
                }
            }
            else
            {
                // Outside the player's round or the Waiting state, a click only forgets the
                // pending hex.
                ClickDeselect();
            }
        }

        // Просто клик по полю(деселект), для переопределения
        protected virtual void ClickDeselect()
        {
            DeselectClick();
        }

        private void Start()
        {
            // On every new round the pending first click is dropped, so a double click can't span
            // two rounds.
            GameEventHolder.Instance.OnNewRoundStart += OnNewRoundStart;
        }

        private void OnNewRoundStart()
        {
            DeselectClick();
        }

        private Hex _lastClickedHex; // последний кликнутый гекс

        // Деселект гекса по клику
        public void DeselectClick()
        {
            _lastClickedHex = null;
        }

        // Гекс кликнут первый раз
        protected virtual void HexFirstClick(Hex hex)
        {
        }

        // Гекс кликнут дважды
        protected virtual void HexDoubleClick(Hex hex)
        {
        }
    }
}
