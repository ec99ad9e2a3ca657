/*
 * Drives a shop pack icon that the player either clicks or drags to open a unit booster or an
 * order pack. Every gesture instantiates a copy of PrefabToCreate next to the icon and keeps it in
 * _go, which the click, drag and end-drag handlers all share. OnDrag and OnEndDrag read _go, so
 * OnBeginDrag has to run first. When the copy flies to the point offset from MiddleMarker, the
 * matching ShoopController open call runs and the copy is destroyed. A drag that ends too close to
 * the icon sends the copy back instead and clears the dragging flags.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Shop;
using Assets.Scripts.Tools;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    /// <summary>
    /// Only Unit and Order get an opening path in the click handler. In OnBeginDrag, every other
    /// type falls into the unit-style branch.
    /// </summary>
    public class BoosterDragStart : MonoBehaviour, IEventSystemHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Holds the copy for the current gesture and is replaced by each new click or drag start.
        /// </summary>
        private GameObject _go;
        public Image Shadow;
        public GameObject MiddleMarker;

        public GameObject PrefabToCreate;
        public BoosterType BoosterType;

        private Button _button;

        /// <summary>
        /// This is the Z rotation in degrees that an order copy has at zero drag distance, and it
        /// eases back to 0 by 800 units.
        /// </summary>
        private float _orderRotation = -58.5f;

        private void Awake()
        {
            try
            {
                _button = GetComponent<Button>();

                // A click skips dragging and animates the copy straight to the opening point in
                // 0.4 seconds.
                _button.onClick.AddListener(() =>
                {
                    Helper.SetGlobalRaycastBlock(true);
                    ShoopController.Instance.HideAllInMiddle();
                    _go = Instantiate(PrefabToCreate);
                    _go.SetActive(true);
                    // The copy is parented to the icon's parent so that its local position matches
                    // the icon's coordinate space.
                    _go.transform.parent = this.transform.parent;

                    _go.transform.localScale = new Vector3(1, 1, 1);

                    _go.transform.localPosition = this.transform.localPosition;

                    if (BoosterType == BoosterType.Order)
                    {
                        ShoopController.Instance.SetOrderDragging(true);
                        _go.transform.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.4f);
                        // The target is 100 units left of MiddleMarker and 110 units above it. The
                        // drag-release path uses the same offset.
                        _go.transform.DOLocalMove(new Vector3(MiddleMarker.transform.localPosition.x - 100, MiddleMarker.transform.localPosition.y + 110, MiddleMarker.transform.localPosition.z), 0.4f).OnComplete(() =>
                        {
                            ShoopController.Instance.OpenOrderPack();
                            Destroy(_go);            
                        });
                    }
                    else if (BoosterType == BoosterType.Unit)
                    {
                        ShoopController.Instance.SetBoosterDragging(true);
                        _go.transform.DOLocalMove(new Vector3(MiddleMarker.transform.localPosition.x - 100, MiddleMarker.transform.localPosition.y + 110, MiddleMarker.transform.localPosition.z), 0.4f).OnComplete(() =>
                        {
                            ShoopController.Instance.OpenBooster();
                            Destroy(_go);
                        });
                    }
                    // This runs right away after the tween starts, not when it finishes.
                    ShoopController.Instance.InitBoosters();
                });
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            try
            {
                ShoopController.Instance.HideAllInMiddle();
                _go = Instantiate(PrefabToCreate);
                _go.transform.parent = this.transform.parent;
                if (BoosterType == BoosterType.Order)
                {
                    // A zero-length scale tween is used, so activation and the dragging flag are
                    // set in its completion callback rather than inline. The 0.77 scale matches
                    // the drag formula at distance 0.
                    _go.transform.DOScale(new Vector3(0.77f, 0.77f, 0.77f), 0).OnComplete(() =>
                    {
                        _go.SetActive(true);
                        ShoopController.Instance.SetOrderDragging(true);
                        ShoopController.Instance.InitBoosters();
                    });
                }
                else
                {
                    _go.transform.DOScale(new Vector3(1, 1, 1), 0).OnComplete(() =>
                    {
                        _go.SetActive(true);
                        ShoopController.Instance.SetBoosterDragging(true);
                        ShoopController.Instance.InitBoosters();                       
                    });
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            try
            {
                // Distance is measured along X only, from the copy's position before this event
                // moves it, so it trails the pointer by one drag event.
                var distance = _go.transform.localPosition.x - this.transform.localPosition.x;

                _go.transform.localPosition = fromInputToLocal();

                if (distance < 800)
                {
                    // Shadow opacity rises with distance, for example 400 units gives an alpha of
                    // 0.4.
                    Shadow.color = new Color(1, 1, 1, distance / 1000);
                    if (BoosterType == BoosterType.Order)
                    {
                        // At distance 400, the rotation is -58.5 × (1 − 0.5) = -29.25 and the
                        // scale is (0.885, 0.835, 0.885). Y grows more slowly than X and Z.
                        _go.transform.transform.eulerAngles = new Vector3(0, 0, _orderRotation * (1 - distance / 800));
                        _go.transform.localScale = new Vector3(0.77f + (0.23f * distance / 800), 0.77f + (0.13f * distance / 800), 0.77f + (0.23f * distance / 800));
                    }
                }
                else
                {
                    // At 800 units or more the shadow stays at 0.8 alpha, and an order copy keeps
                    // whatever rotation and scale it was last given.
                    Shadow.color = new Color(1, 1, 1, 0.8f);
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }  
              
        
        private Vector3 fromInputToLocal()
        {
            return fromScreenToLocal(Input.mousePosition);
        }

        private Vector3 fromScreenToLocal(Vector3 screenPosition)
        {
            // The pointer is converted through the main camera and then into the parent's local
            // space, the same space the icon's localPosition uses.
            Vector3 position = transform.parent.InverseTransformPoint(Camera.main.ScreenToWorldPoint(screenPosition));
            // Z is dropped, so the copy always sits at local Z 0.
            return new Vector3(position.x, position.y);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            try
            {
                var distance = _go.transform.localPosition.x - this.transform.localPosition.x;

                // A release more than 400 units right of the icon opens the pack. Any shorter or
                // leftward release takes the return path.
                if (distance > 400)
                {
                    Helper.SetGlobalRaycastBlock(true);
                    _go.transform.DOLocalMove(new Vector3(MiddleMarker.transform.localPosition.x - 100, MiddleMarker.transform.localPosition.y + 110, MiddleMarker.transform.localPosition.z), 0.3f).OnComplete(()=>{
                        if (BoosterType == BoosterType.Unit)
                        {
                            ShoopController.Instance.OpenBooster();
                        }
                        else if (BoosterType == BoosterType.Order)
                        {
                            ShoopController.Instance.OpenOrderPack();
                        }
                        Destroy(_go);
                    });
                }
                else
                {
                    // The copy is captured in a local variable so the callback destroys this copy
                    // even if a new gesture has replaced _go by then.
                    var returningGo = _go;
                    returningGo.transform.DOLocalMove(this.transform.localPosition, 0.3f).OnComplete(()=>{
                        // Both flags are cleared whatever the booster type is.
                        ShoopController.Instance.SetBoosterDragging(false);
                        ShoopController.Instance.SetOrderDragging(false);
                        ShoopController.Instance.InitBoosters();
                        Destroy(returningGo);
                        // The icon pulses up to 1.1 and back to 1, each step taking 0.1 seconds.
                        transform.DOScale(1.1f, 0.1f).OnComplete(()=>
                            {
                                transform.DOScale(1, 0.1f).OnComplete(()=>
                                    {
                                    });
                            });
                        Shadow.color = new Color(1, 1, 1, 0);
                        ShoopController.Instance.AfterOpenBooster();
                    });
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }
    }
}
