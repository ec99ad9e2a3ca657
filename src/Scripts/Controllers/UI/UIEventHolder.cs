/*
 * Holds a static instance I, set in Start, and left and right click callbacks. mouseEventCheck
 * counts a press released within 0.15 s, with the pointer not over a UI element, as a click and
 * passes the mouse position to the callback.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Controllers.UI
{
	public class UIEventHolder : MonoBehaviour
	{
		public static UIEventHolder I { get; private set; }
		private float _startLeftClickTime;
		private float _startRightClickTime;

		public Action<Vector3> OnLeftClickEvent;
		public Action<Vector3> OnRightClickEvent;

		public void Start()
		{
			I = this;
		}

		private void Update()
		{

		}

		private void mouseEventCheck()
		{
			if(Input.GetMouseButtonDown(0))
			{
				_startLeftClickTime = Time.time;
			}

			// A hold of 0.15 s or longer, or a release over UI, raises no event.
			if (Input.GetMouseButtonUp (0) && (Time.time - _startLeftClickTime < 0.15f) && OnLeftClickEvent!=null && !EventSystem.current.IsPointerOverGameObject())
			{
				OnLeftClickEvent (Input.mousePosition);
			}

			if(Input.GetMouseButtonDown(1))
			{
				_startRightClickTime = Time.time;
			}

			if (Input.GetMouseButtonUp (1) && (Time.time - _startRightClickTime < 0.15f) && OnRightClickEvent!=null && !EventSystem.current.IsPointerOverGameObject())
			{
				OnRightClickEvent (Input.mousePosition);
			}
		}
	}
}
