/*
 * Places one map object on the hex grid and fades it when a unit or the cursor is behind it. Start
 * and Init both compute the world position from Position and set depth from the hex coordinates;
 * Init also loads sprites and adds per-object animation, sound, mask material and smoke.
 * SetUnitBehind and SetCursorBehind store flags and re-evaluate, calling DoHide or DoShow, whose
 * isHided guard turns repeated calls into no-ops. Block-zone and shadow-zone queries test a hex
 * against arrays computed once from the MapObject and Position, then cached.
 */
#region

using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Assets.Scripts.Controllers
{
    // ReSharper disable once CheckNamespace
    public class MapObjectController : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Start replaces a null Position with hex (0,0).
        /// </summary>
        public Hex Position;

        public Transform ImagesRoot;
        public SpriteRenderer MainImage;
        public SpriteRenderer MinImage;
        public MapObject Object;
        public string ObjPath = "MapObjects/";

        public Material LeavesRustleMaterial;

        #region Пломбировка зоны блокировки

        public GameObject ValidBlock;
        public GameObject BlockInfo;
        public Text BlockCountText;

        /// <summary>
        /// Filled on the first query and never cleared, so later changes to Position or Object do
        /// not update the cached hexes.
        /// </summary>
        private Hex[] _objectHexes;
        private Hex[] _shadowHexes;

        /// <summary>
        /// Set before any tween work, so a second DoHide or DoShow in the same state returns at
        /// once.
        /// </summary>
        public bool isHided = false;
        private bool _isUnitBehind;
        private bool _isCursorBehind;

        #endregion

        #endregion

        public void Start()
        {
            if (Position == null)
            {
                Position = new Hex(0, 0);
            }

            var worldPoint = GameMapController.HexToWorld(Position, 0f);
            // Rows weigh twenty times more than columns. Example: hex (3,2) gives z = -1000 - (40
            // + 3) = -1043.
            worldPoint.z = -1000 - (20 * Position.Y + Position.X);
            transform.localPosition = worldPoint;
            HideDiceDiscountInfo();
        }

        public void SetUnitBehind(bool isUnitBehind)
        {
            _isUnitBehind = isUnitBehind;
            CheckHide();
        }

        public void SetCursorBehind(bool isCursorBehind)
        {
            _isCursorBehind = isCursorBehind;
            CheckHide();
        }

        /// <summary>
        /// Either flag keeps the object hidden; both must be false for it to show again.
        /// </summary>
        private void CheckHide()
        {
            if (_isUnitBehind || _isCursorBehind)
            {
                DoHide();
            }
            else
            {
                DoShow();
            }
        }

        /// <summary>
        /// The main image fades to 0.5 alpha in 0.4 s, roofs to 0, unless a mini-hide object is
        /// under the HideBigObjects setting. Non-wall mini-hide objects also fade their mini image
        /// in when that setting is off. Exceptions are logged and not rethrown.
        /// </summary>
        public void DoHide()
        {
            try
            {
                if (isHided) return;
                isHided = true;
                if (!Object.UseMiniHide || !Game.I.Settings.HideBigObjects)
                {
                    // Stops any running fade so two tweens do not drive the same alpha.
                    MainImage.DOKill();
                    var opacity = Object.Type == MapObject.MapObjectType.Roof ? 0f : 0.5f;
                    MainImage.DOFade(opacity, 0.4f);
                }
                if (!Object.UseMiniHide || Object.IsWall) return;
                if (!Game.I.Settings.HideBigObjects)
                {
                    MinImage.DOKill();
                    MinImage.gameObject.SetActive(true);
                    MinImage.DOFade(1, .1f);
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        /// <summary>
        /// Reverses DoHide: the main image alpha is set back to 1 keeping its tint, and the mini
        /// image is hidden with alpha 0.
        /// </summary>
        public void DoShow()
        {
            try
            {
                if (!isHided) return;
                isHided = false;
                if (!Object.UseMiniHide || !Game.I.Settings.HideBigObjects)
                {
                    MainImage.DOFade(1f, 0.4f);
                    MainImage.DOKill();
                    MainImage.color = new Color(MainImage.color.r, MainImage.color.g, MainImage.color.b, 1);
                }
                if (!Object.UseMiniHide || Object.IsWall) return;
                if (!Game.I.Settings.HideBigObjects)
                {
                    MinImage.gameObject.SetActive(false);
                    MinImage.DOKill();
                    MinImage.color = new Color(MinImage.color.r, MinImage.color.g, MinImage.color.b, 0f);
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }


        #region Region block-box

        internal void HideDiceDiscountInfo()
        {
            BlockInfo.SetActive(false);
        }

        internal void ShowBlockRangeInfo()
        {
            // Shows the object's DiceDown value in the block label.
            BlockCountText.text = Object.DiceDown.ToString();
            BlockInfo.SetActive(true);
        }

        /// <summary>
        /// Hexes are compared by X and Y, not by reference.
        /// </summary>
        internal bool IsInBlockZone(Hex hex)
        {
            var hexes = GetObjectHexes();
            foreach (var t in hexes)
            {
                if (t.X == hex.X && t.Y == hex.Y)
                {
                    return true;
                }
            }
            return false;
        }

        private Hex[] GetObjectHexes()
        {
            // Null-coalescing assignment computes the block hexes on the first call only.
            return _objectHexes ?? (_objectHexes = Object.GetObjectHexes(Position));
        }

        #endregion
        #region Region Shadow

        Hex[] GetShadowHexes()
        {
            return _shadowHexes ?? (_shadowHexes = Object.GetShadowHexes(Position));
        }

        /// <summary>
        /// Same coordinate test as IsInBlockZone, against the cached shadow hexes.
        /// </summary>
        internal bool IsInShadowZone(Hex hex)
        {
            var hexes = GetShadowHexes();
            foreach (var t in hexes)
            {
                if (t.X == hex.X && t.Y == hex.Y)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        internal void Init()
        {
            // Sprites are looked up by object name; the mini sprite uses the "_hidden" suffix and
            // starts fully transparent.
            MainImage.sprite = BushidoAssetManager.Instance.GetSprite(Object.Name);
            if (Object.UseMiniHide)
            {
                MinImage.sprite = BushidoAssetManager.Instance.GetSprite(Object.Name + "_hidden");
                MinImage.color = new Color(1, 1, 1, 0);
            }
            // A missing main sprite stops Init before positioning, animation, mask and smoke are
            // set up.
            if (MainImage.sprite == null)
            {
                Debug.Log("Sprite with name \"" + Object.Name + "\" not exists in Resources/" + ObjPath);
                return;
            }

            var worldPoint = GameMapController.HexToWorld(Position, 0);
            // Unlike Start, no -1000 offset here: hex (3,2) gives z = -43.
            worldPoint.z = -(20 * Position.Y + Position.X);

            // These two named objects get their Animator enabled and a looping sound component
            // added at runtime.
            if (Object.Name.Equals("mapobj12") || Object.Name.Equals("watermill_01"))
            {
                var Animator = MainImage.GetComponent<Animator>();
                Animator.enabled = true;
                Animator.Play("watermill_animation");
                var sound = MainImage.gameObject.AddComponent<GameAudioSourceController>();
                sound.Init("waterwheel", AudioType.EffectLoop).Play();
            }

            // If a sprite with the "_mask" suffix exists, the main image switches to
            // LeavesRustleMaterial with that texture as _Mask.
            var maskSprite = BushidoAssetManager.Instance.GetSprite(Object.Name + "_mask");

            if (maskSprite != null)
            {
                MainImage.material = LeavesRustleMaterial;
                MainImage.material.SetTexture("_Mask", maskSprite.texture);
            }

            if (Object.Name.Equals("mapobj11") && MapViewController.I != null && MapViewController.I.SmokePrefab != null)
            {
                var smoke = Instantiate(MapViewController.I.SmokePrefab);
                smoke.transform.SetParent(this.transform, false);
            }
            if (Object.Name.Equals("empty") && MapViewController.I != null && MapViewController.I.SmokePrefab != null)
            {
                var smoke = Instantiate(MapViewController.I.SmokePrefabArena);
                smoke.transform.SetParent(this.transform, false);
            }
            if (Object.Name.Equals("mapobj65") && MapViewController.I != null && MapViewController.I.SmokePrefab != null)
            {
                var smoke = Instantiate(MapViewController.I.SmokePrefabArena);
                smoke.transform.SetParent(this.transform, false);
            }

            transform.localPosition = worldPoint;

            // With HideBigObjects on, mini-hide objects start with only the mini image visible;
            // DoHide and DoShow then leave the main image alone.
            if (Object.UseMiniHide && Game.I.Settings.HideBigObjects)
            {
                MinImage.color = new Color(1, 1, 1, 1);
                MinImage.gameObject.SetActive(true);
                MainImage.color = new Color(1, 1, 1, 0);
            }
        }

        public void HideSprite()
        {
            MainImage.gameObject.SetActive(false);
        }

    }
}
