/*
 * Lets a UI element be dragged, either as a clone or as itself, under Root. The element tilts with
 * the horizontal pointer speed and is destroyed on release. CanvasCamera and DragElement are
 * static, so one drag runs at a time across all instances. CanvasCamera must be set through
 * SetCamera before a drag begins.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Controllers.UI
{
	public class DragController : MonoBehaviour, IDragHandler, IBeginDragHandler,IEndDragHandler
	{
		[HideInInspector] public Transform Root;
		[Header("Drag Controll")]
		public float MaxAngle = 80;
		public bool EnableDrag = true;
		public bool SaveOriginal = true;
		public Vector2 DragOffset = new Vector2(0, 0);

		public static Camera CanvasCamera;
		public static GameObject DragElement;

		public bool Dragged;


		public static void SetCamera(string cameraName)
		{
			GameObject go = GameObject.Find(cameraName);
			CanvasCamera = go != null ? go.GetComponent<Camera>() : Camera.main;
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (!EnableDrag) return;
			if (DragElement == null)
			{
				Dragged = true;
				var rect = gameObject.GetComponent<RectTransform>();
				DragElement = SaveOriginal ? Instantiate(gameObject) : gameObject;
				DragElement.GetComponent<RectTransform>().sizeDelta = rect.sizeDelta;
				DragElement.transform.SetParent(Root,false);

				// Lets raycasts pass through the dragged element to drop targets underneath; the
				// element must carry a CanvasGroup.
				DragElement.GetComponent<CanvasGroup>().blocksRaycasts = false;
				Vector2 point = CanvasCamera.ScreenToWorldPoint(new Vector2(eventData.position.x + DragOffset.x,
					eventData.position.y + DragOffset.y));
				DragElement.transform.position = point;
			}
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!EnableDrag) return;
			if (CanvasCamera == null || DragElement == null) return;
			var delta = eventData.delta;
			// The tilt is delta.x / 0.3, clamped to ±MaxAngle; a delta of 30 gives 100, which is
			// clamped to 80.
			float angle= delta.x / 0.3f;
			angle = Mathf.Abs(angle) < MaxAngle ?  angle :Mathf.Sign(angle) * MaxAngle;
			Vector2 point = CanvasCamera.ScreenToWorldPoint(new Vector2(eventData.position.x+ DragOffset.x, eventData.position.y + DragOffset.y));
			DragElement.transform.DOMove(point, 0.2f);
			DragElement.transform.DOLocalRotate(new Vector3(0, 0, angle), 0.3f).OnComplete(() =>
			{
				DragElement.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
			}).SetEase(Ease.Linear);

		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
		    if (DragElement != null)
                Destroy(DragElement);
			Dragged = false;
		}
	}
}
