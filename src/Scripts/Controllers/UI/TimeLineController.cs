/*
 * Drives the turn-order strip. UpdateTimeLine reads the game's unit queue and shows the head
 * unit's stats, portrait and warband paint colours in a large panel. It then spawns one prefab
 * cell for each of up to five following units, sizes a background bar and moves an end marker to
 * fit. The head unit is kept in _current, which UpdateCurrentUnitInfo and CalculateBuff read
 * later, so UpdateTimeLine must run first for them to show anything. Cells stay in _units until
 * ClearQueue destroys them on the next rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Tools;
using Assets.Logic.LogicBushido.Core;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class TimeLineController : MonoBehaviour
    {
        #region Variables

        public Text HealthLabel;
        public Text ArmorLabel;
        public Text AgilityLabel;
        public Text DiceBuffLabel;

        public Image UnitBack;
        public Image UnitFace;
        /// <summary>
        /// UpdateTimeLine tints this mask with three of the warband's paint colours.
        /// </summary>
        public ImageMaskedRenderer UnitFaceMask;
        public Sprite MyBack;
        public Sprite EnemyBack;

        public GameObject UnitInfoPrefab;
        public Transform TimeLineRoot;
        /// <summary>
        /// Background bar whose width is set from the number of queue entries; LineEnd is then
        /// placed at its right edge.
        /// </summary>
        public RectTransform Back;
        public Transform LineEnd;

        /// <summary>
        /// Unit at the head of the queue, set by each UpdateTimeLine run; it becomes null when the
        /// first id matches no unit in GameMapController.I.Units, while an empty queue leaves the
        /// previous value in place.
        /// </summary>
        private UnitSpriteController _current;

        /// <summary>
        /// Cells instantiated for the queue entries after the head; they are owned here and
        /// destroyed by ClearQueue.
        /// </summary>
        private readonly List<GameObject> _units = new List<GameObject>();

        #endregion

        #region Main

        /// <summary>
        /// Обновить таймлайн
        /// </summary>
        public void UpdateTimeLine()
        {
            // Any exception is logged, and the strip is left as far as the update got.
            try
            {
                var queue = GameMapController.I.GameData.UnitsQueue;
                if (queue.Count == 0)
                {
                    ClearQueue();
                    return;
                }            

                // Index 0 goes to the large panel and indices 1 to count-1 go to cells, so there
                // are at most five cells; e.g. a queue of 9 gives count 6 and cells for indices 1
                // to 5.
                var count = queue.Count >= 6 ? 6 : queue.Count;

                // Old cells are destroyed before new ones are made, so repeated calls don't stack
                // cells.
                ClearQueue();

                _current = GameMapController.I.Units.FirstOrDefault(x => x.Data.UniqId == queue[0]);
                // When no map unit matches the head id, the panel is blanked, the bar collapses to
                // zero width and LineEnd is pulled back to the bar's left edge.
                if (_current == null)
                {
                    HealthLabel.text = string.Empty;
                    ArmorLabel.text = string.Empty;
                    AgilityLabel.text = string.Empty;
                    UnitBack.enabled = false;
                    Back.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0);
                    LineEnd.localPosition = new Vector3(Back.localPosition.x + Back.rect.width, LineEnd.localPosition.y, LineEnd.localPosition.z);
                    return;
                }
                UnitBack.enabled = true;                
                HealthLabel.text = _current.Data.GetGameStat("Toughness").ToString();
                ArmorLabel.text = _current.Data.GetGameStat("Armor").ToString();
                // Agility is read from the current room by unit id, while toughness and armour
                // come from the unit's own data.
                AgilityLabel.text = GameState.Instance.CurrentRoom.GetStatForUnit(_current.Data.UniqId, "Agility").ToString();

                UnitBack.sprite = _current.IsEnemy ? EnemyBack : MyBack;
                
                // The portrait sprite key is "mm_" plus the unit code; the mask uses the same key
                // with "m" appended.
                UnitFace.sprite = BushidoAssetManager.Instance.GetSprite(String.Format("mm_{0}", _current.Data.UnitCode));
                UnitFaceMask.MaskSprite = BushidoAssetManager.Instance.GetSprite(String.Format("mm_{0}m", _current.Data.UnitCode));

                // The warband's body armour, head armour and leg cloth paints become the mask's
                // three tint colours, each parsed from the hex string of its config colour entry.
                var tcolor = Logic.LogicBushido.Data.Game.I.Config.GetColor(_current.Warband.BasePaints.ArmorBody);
                Color t1;
                ColorUtility.TryParseHtmlString(tcolor.HexColor, out t1);
                UnitFaceMask.Color1 = t1;

                tcolor = Logic.LogicBushido.Data.Game.I.Config.GetColor(_current.Warband.BasePaints.ArmorHead);
                Color t2;
                ColorUtility.TryParseHtmlString(tcolor.HexColor, out t2);
                UnitFaceMask.Color2 = t2;

                tcolor = Logic.LogicBushido.Data.Game.I.Config.GetColor(_current.Warband.BasePaints.ClothLegs);
                Color t3;
                ColorUtility.TryParseHtmlString(tcolor.HexColor, out t3);
                UnitFaceMask.Color3 = t3;

                // The loop starts at 1 because index 0 is already shown in the panel; ids with no
                // matching map unit are skipped and get no cell.
                for (var i = 1; i < count; i++)
                {
                    UnitSpriteController temp = GameMapController.I.Units.FirstOrDefault(x => x.Data.UniqId == queue[i]);
                    if (temp == null)
                        continue;

                    GameObject cell = Instantiate(UnitInfoPrefab);
                    // SetParent keeps the world transform by default, which can change the local
                    // scale under a scaled canvas; forcing the scale to one keeps the prefab at
                    // its own size.
                    cell.transform.SetParent(TimeLineRoot);
                    cell.transform.localScale = Vector3.one;
                    cell.GetComponent<TimeLineUnitInfo>().Init(temp.Data);

                    _units.Add(cell);
                }

                // Each entry after the head adds 110 units of width, less 20 overall; e.g. count 4
                // gives aVal 3 and width 310, and LineEnd then sits 5 units past that edge.
                var aVal = count - 1 >= 0 ? count - 1 : 0;
                Back.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 110 * aVal - 20);
                LineEnd.localPosition = new Vector3(Back.localPosition.x + Back.rect.width + 5f, LineEnd.localPosition.y, LineEnd.localPosition.z);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Очиста таймлайна.
        /// </summary>
        private void ClearQueue(int saveCount = 0)
        {
            try
            {
                // With the default saveCount of 0, i is at least 1 at each check, so every cell is
                // destroyed; the list is emptied either way.
                var i = 0;
                foreach (var unit in _units)
                {
                    i++;
                    if (i < saveCount)
                        continue;
                    Destroy(unit);
                }
                _units.Clear();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Обновить информацию о героя.
        /// </summary>
        public void UpdateCurrentUnitInfo()
        {
            try
            {
                // The panel is blanked when the last UpdateTimeLine found no head unit or when it
                // has not run yet.
                if (_current == null)
                {
                    HealthLabel.text = string.Empty;
                    ArmorLabel.text = string.Empty;
                    AgilityLabel.text = string.Empty;
                    UnitBack.enabled = false;
                    return;
                }
                UnitBack.enabled = true;
                HealthLabel.text = _current.Data.GetGameStat("Toughness").ToString();
                ArmorLabel.text = _current.Data.GetGameStat("Armor").ToString();
                AgilityLabel.text = Logic.LogicBushido.Data.Game.I.Config.Units[_current.Data.UnitCode].Stats["Agility"].ToString();

                AgilityLabel.text = GameState.Instance.CurrentRoom.GetStatForUnit(_current.Data.UniqId, "Agility").ToString();

                // The dice badge is refreshed only here, not in UpdateTimeLine.
                CalculateBuff();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// Посчитать эффекты циферки.
        /// </summary>
        private void CalculateBuff()
        {
            if (_current != null)
            {        
                // Net Dice effect on the unit: positive shows green, negative shows red and zero
                // hides the label; e.g. -1 shows a red "-1".
                var x = _current.Data.CalcEffectFromEffect("Dice");
                if (x != 0)
                {
                    DiceBuffLabel.gameObject.SetActive(true);
                    if (x > 0)
                        DiceBuffLabel.color = Color.green;
                    else
                        DiceBuffLabel.color = Color.red;
                    DiceBuffLabel.text = x.ToString();
                }
                else
                {
                    DiceBuffLabel.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// При клике на face-юнита в таймлайне, перемещает камеру к юниту.
        /// </summary>
        public void OnFaceClick()
        {
            // The camera targets the hex of the map's selected unit, which need not be _current.
            GameMapController.I.GameCamera.MoveTo(GameMapController.HexToWorld(GameMapController.I.SelectedUnit.CurrentHex));
        }

        #endregion
    }
}
