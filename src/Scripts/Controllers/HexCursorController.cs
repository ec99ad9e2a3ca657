/*
 * Moves a cursor marker to the hex under the mouse each frame and hides it while the game is
 * paused or the mouse is off the map. It also handles clicks while emote targeting is active.
 * During target selection it swaps the cursor sprite between the standard and card look, depending
 * on whether the hex holds a unit that can be targeted. _currentType remembers which sprite is
 * shown, so the sprite is only reassigned when that state changes.
 */
using System;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
public class HexCursorController : ViewController
{
    public Sprite StandartSprite;
    public Sprite CardCanUseSprite;
    public SpriteRenderer CursorImage;

    private CursorType _currentType;

    public Hex CursorHex;
    public Transform CursorHexTransform;

    private void Update()
    {
        try
        {

            // Pause is checked before anything else, so no cursor or emote input is handled while
            // paused.
            if (GameState.Instance.State == GameState.States.Pause)
            {
                CursorHexTransform.gameObject.SetActive(false);
                return;
            }
            var mousePos = Input.mousePosition;
            // Screen coordinates from Input.mousePosition go straight into WorldToHex.
            CursorHex = WorldToHex(mousePos);
            bool valid = MapStatic.IsHexValid(CursorHex);

            if (valid)
            {
                if (EmotionsController.Instance.CanTarget)
                {
                    // A left click on a unit sends an emote only for a unit owned by the local
                    // user, then returns, so the cursor is not moved this frame and targeting
                    // stays on. A left click on an empty hex, or any right click, ends targeting.
                    if (Input.GetMouseButtonDown(0))
                    {
                        if (GameState.Instance.DynamycMap.IsUnitOnHex(CursorHex))
                        {
                            var unit = GameState.Instance.DynamycMap.GetUnitOnHex(CursorHex);
                            if (unit.OwnerId == Assets.Logic.LogicBushido.Data.Game.I.Me.UserId)
                            {
                                EmotionsController.Instance.SendEmote(unit.UniqId);
                            }
                            return;
                        }
                        else
                            EmotionsController.Instance.CanTarget = false;
                    }
                    else if (Input.GetMouseButtonDown(1))
                    {
                        EmotionsController.Instance.CanTarget = false;
                    }
                }


                CursorHexTransform.gameObject.SetActive(true);
                Vector3 newPos = HexToWorld(CursorHex, -1);
                CursorHexTransform.localPosition = newPos;

                // The standard sprite is restored outside TargetSelect. It is also restored in
                // TargetSelect when the card sprite sits on a hex with no unit, or on one not
                // among AbilityTargetSelector's available hexes. The card sprite is used only in
                // TargetSelect on an occupied available hex.
                if ((GameState.Instance.State != GameState.States.TargetSelect && _currentType != CursorType.Standart) ||
                    (GameState.Instance.State == GameState.States.TargetSelect && _currentType == CursorType.Card &&
                     (!GameState.Instance.DynamycMap.IsUnitOnHex(CursorHex) || !AbilityTargetSelector.I.GetAvailableHexs().Any(x => x == CursorHex))))
                {
                    CursorImage.sprite = StandartSprite;
                    _currentType = CursorType.Standart;
                }
                else if ((GameState.Instance.State == GameState.States.TargetSelect && _currentType != CursorType.Card && 
                    GameState.Instance.DynamycMap.IsUnitOnHex(CursorHex) && AbilityTargetSelector.I.GetAvailableHexs().Any(x => x == CursorHex)))
                {
                    CursorImage.sprite = CardCanUseSprite;
                    _currentType = CursorType.Card;
                }
            }
            else
            {
                if (CursorHexTransform.gameObject.activeSelf)
                    CursorHexTransform.gameObject.SetActive(false);
            }
           
        }
        catch (Exception e)
        {
            GameState.Instance.Logger.LogException(e.ToString());
        }
    }
}
}
