/*
 * Lets the player swipe vertically between three stacked objects: the current one, a next one
 * placed 1500 units above and a previous one placed 1500 units below. SetDragGO must be called
 * first, since all handlers do nothing until it sets _canDrag. While dragging, all three move
 * together by the pointer's vertical delta. On release a move past 150 units raises StepDown or
 * StepUp; a smaller move animates everything back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Controllers.UI.Lobby
{
	public class UnitScrollDragger : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
	{

		public System.Action StepDown;
		public System.Action StepUp;
		bool _canDrag;
		Vector3 _nativePosition;
		GameObject _gameObjectToDrag;
		GameObject _nextObjectToDrag;
		GameObject _prevObjectToDrag;

		public void OnDrag(PointerEventData eventData)
		{
			if (!_canDrag)
				return;

			// Without a next object, downward movement is ignored; without a previous one, upward
			// movement is ignored.
			if (_nextObjectToDrag == null)
			{
				if (eventData.delta.y < 0)
					return;
			}

			if (_prevObjectToDrag == null)
			{
				if (eventData.delta.y > 0)
					return;
			}

			_gameObjectToDrag.transform.localPosition = new Vector3
				(_gameObjectToDrag.transform.localPosition.x, _gameObjectToDrag.transform.localPosition.y + eventData.delta.y);

			if (_nextObjectToDrag != null)
			{
				_nextObjectToDrag.transform.localPosition = new Vector3
				(_nextObjectToDrag.transform.localPosition.x, _nextObjectToDrag.transform.localPosition.y + eventData.delta.y);
			}

			if (_prevObjectToDrag != null)
			{
				_prevObjectToDrag.transform.localPosition = new Vector3
					(_prevObjectToDrag.transform.localPosition.x, _prevObjectToDrag.transform.localPosition.y + eventData.delta.y);
			}
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			if (!_canDrag)
				return;

			// The start position is the reference for both neighbour offsets and for the 150-unit
			// threshold in OnEndDrag.
			_nativePosition = _gameObjectToDrag.transform.localPosition;
			if (_nextObjectToDrag != null)
			{
				_nextObjectToDrag.SetActive(true);
				_nextObjectToDrag.transform.localPosition = new Vector3
					(_nativePosition.x, _nativePosition.y + 1500);
			}

			if (_prevObjectToDrag != null)
			{
				_prevObjectToDrag.SetActive(true);
				_prevObjectToDrag.transform.localPosition = new Vector3
					(_nativePosition.x, _nativePosition.y - 1500);
			}
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (!_canDrag)
				return;

			var currentPosition = _gameObjectToDrag.transform.localPosition;

			// For example, dragging up by 200 gives 200 > 150 and, with a previous object present,
			// raises StepDown; dragging down by 200 with a next object raises StepUp.
			if (currentPosition.y - _nativePosition.y > 150
				&& _prevObjectToDrag != null)
			{
				if (_nextObjectToDrag != null)
					_nextObjectToDrag.SetActive(false);

				if (StepDown != null)
				{
					// Dragging stays off after a step until SetDragGO is called again with the new
					// set of objects.
					_canDrag = false;
					StepDown();
				}
			}
			else if (_gameObjectToDrag.transform.localPosition.y - _nativePosition.y < -150
				&& _nextObjectToDrag != null)
			{
				if (_prevObjectToDrag != null)
					_prevObjectToDrag.SetActive(false);

				if (StepUp != null)
				{
					_canDrag = false;
					StepUp();
				}
			}
			else
			{
				// Dragging is off during the 0.5 s snap-back, and only the current object's tween
				// turns it on again when it finishes.
				_canDrag = false;

				_gameObjectToDrag.transform.DOLocalMoveY(_nativePosition.y, 0.5f).OnComplete(() => _canDrag = true);

				if (_nextObjectToDrag != null)
				{
					_nextObjectToDrag.transform.DOLocalMoveY(_nativePosition.y + 1500, 0.5f);
				}

				if (_prevObjectToDrag != null)
				{
					_prevObjectToDrag.transform.DOLocalMoveY(_nativePosition.y - 1500, 0.5f);
				}
			}			
		}

		/// <summary>
		/// Passing null for nextGo or prevGo blocks movement in that direction.
		/// </summary>
		public void SetDragGO(GameObject go, GameObject nextGo, GameObject prevGo)
		{
			_gameObjectToDrag = go;
			_nextObjectToDrag = nextGo;
			_prevObjectToDrag = prevGo;

			_canDrag = true;
		}
	}
}
