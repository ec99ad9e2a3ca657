/*
 * Reads mouse input over the game map while a started game is not paused, in None state or
 * blocking clicks, and turns it into short-click and scroll-zoom calls. OnLeftClick, OnRightClick
 * and ZoomMap are empty virtual hooks meant for subclasses to override. The last created instance
 * is kept in the static I. A click counts only when the button is released within 0.15 seconds of
 * being pressed.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI
{
    public class GameMapEventHolder : MonoBehaviour
    {
        public static GameMapEventHolder I { get; private set; }

        private float _startLeftClickTime;
        private float _leftClickTime;

        private float _startRightClickTime;
        private float _rightClickTime;

        public bool IsPinch;
        public bool IsZoom;
        public bool IsDragMap;

        public Action<Vector3> OnRightClickEvent;

        public void Awake()
        {
            I = this;
            // Starting the click times at 2 passes the "> 1f" check on the first click.
            _leftClickTime = 2;
            _rightClickTime = 2;
        }

        private void Update()
        {
            if (GameState.Instance.CurrentRoom != null)
            {
                if (GameState.Instance.CurrentRoom.IsGameStarted)
                {
                    MouseEventCheck();
                }
            }
        }

        protected virtual void OnLeftClick(Vector3 position)
        {

        }

        protected virtual void OnRightClick(Vector3 position)
        {

        }

        private void MouseEventCheck()
        {
            // These states swallow all map input, scroll included.
            if (GameState.Instance.State == GameState.States.None || GameState.Instance.State == GameState.States.Pause || GameState.Instance.State == GameState.States.BlockClick)
            {
                return;
            }

            try
            {
                if (Input.GetMouseButtonDown(0))
                {
                    _startLeftClickTime = Time.time;
                }

                if (Input.GetMouseButtonUp(0))
                {
                    // Example: pressed at 10.00 and released at 10.10 gives 0.10, under 0.15, so
                    // OnLeftClick gets the screen position; a release at 10.30 is treated as a
                    // hold and ignored.
                    if (Time.time - _startLeftClickTime < 0.15f && _leftClickTime > 1f)
                    {
                        _leftClickTime = Time.time;
                        OnLeftClick(Input.mousePosition);
                    }
                }

                if (Input.GetMouseButtonDown(1))
                {
                    // The right button's press time is written to the same field the left button
                    // uses.
                    _startLeftClickTime = Time.time;
                }

                if (Input.GetMouseButtonUp(1))
                {
                    if (Time.time - _startLeftClickTime < 0.15f && _rightClickTime > 1f)
                    {
                        _rightClickTime = Time.time;
                        OnRightClick(Input.mousePosition);
                    }
                }

                if (GameState.Instance.CurrentRoom != null)
                {
                    if (GameState.Instance.CurrentRoom.IsGameStarted && Input.mouseScrollDelta != Vector2.zero)
                    {
                        ZoomMap(Input.mouseScrollDelta.y);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from a hook is logged to the Unity console so input reading keeps
                // running in later frames.
                Debug.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Keeps the world point under the given screen point fixed while zooming. The orthographic
        /// size changes by half the delta and is clamped to [MinZoom, MaxZoom], for example size 10
        /// with delta 4 gives 12, cut to 11 if MaxZoom is 11. The camera then moves against the
        /// drift of that world point.
        /// </summary>
        private void ZoomMapAtPoint(float zoomDelta, Vector3 point)
        {
            var prevPos = MapViewController.I.UiCam.ScreenToWorldPoint(point);

            var res = MapViewController.I.UiCam.orthographicSize + zoomDelta * 0.5f;

            if (res > MapViewController.I.MaxZoom)
            {
                res = MapViewController.I.MaxZoom;
            }

            if (res < MapViewController.I.MinZoom)
            {
                res = MapViewController.I.MinZoom;
            }

            MapViewController.I.UiCam.orthographicSize = res;

            var positionDelta = MapViewController.I.UiCam.ScreenToWorldPoint(point) - prevPos;
            MapViewController.I.UiCam.transform.position += new Vector3(-positionDelta.x, -positionDelta.y, 0);
        }

        public virtual void ZoomMap(float y)
        {

        }
    }
}
