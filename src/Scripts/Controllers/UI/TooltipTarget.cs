/*
 * Makes a UI object show the shared tooltip once the pointer has rested on it for half a second.
 * The tooltip hides when the pointer leaves or the mouse moves, and the type and Data are passed
 * to ToolTipController.Show.
 */
using UnityEngine;
using Assets.Logic.LogicBushido.Core;
using System;
using UnityEngine.EventSystems;
// ReSharper disable CheckNamespace
// ReSharper disable InvertIf

namespace Assets.Scripts.Controllers.UI
{
    public class TooltipTarget : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
		public TooltipType TooltipType;
		private bool _show;
		private bool _hover;
		private float _timeHover;
		private float _durationHover = 0.5f;
		private Vector2 _cursorPosition;
		public object Data;

	    private void Update()
	    {
		    try
		    {
			    // Hover time only counts while the tooltip is hidden. Once shown, any move away
			    // from the recorded cursor position hides it and resets the timer, so it shows
			    // again after another 0.5 s of hovering.
			    if (_hover && !_show)
				    _timeHover += Time.deltaTime;
			    if (_show) 
			    {
				    if (_cursorPosition.x != Input.mousePosition.x || _cursorPosition.y != Input.mousePosition.y)
				    {
                        ToolTipController.Instance.Hide();
					    _timeHover = 0;
					    _show = false;
				    }
			    }
			    if (_show || !(_timeHover >= _durationHover))
				    return;
		        _show = true;
		        _cursorPosition = Input.mousePosition;
		        if (ToolTipController.Instance != null)				
                    ToolTipController.Instance.Show(TooltipType, gameObject, Input.mousePosition, Data);			    			
		    }
		    catch (Exception ex)
		    {
				GameState.Instance.Logger.LogException(ex.ToString());
		    }
	    }

        public void OnPointerEnter (PointerEventData eventData)
	    {
		    _hover = true;
	    }

        public void OnPointerExit (PointerEventData eventData)
	    {
		    try
		    {
                if (ToolTipController.Instance != null)
			        ToolTipController.Instance.Hide();
			    _hover = false;
			    _show = false;
			    _timeHover = 0;
		    }
		    catch (Exception ex)
		    {
				GameState.Instance.Logger.LogException(ex.ToString());
		    }
	    }

		private void OnDestroy()
		{
			try
			{
				// Passes null as the event data so the shared tooltip is hidden if this target is
				// destroyed.
				OnPointerExit(null);
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}
    }
}
