using System;
using UnityEngine;

namespace Assets.Scripts.Tools
{
	/// <summary>
	/// This script is attached to a child, and will follow / stick to its ToGameobject
	/// </summary>
	[ExecuteInEditMode]
	public class UIAnchor : MonoBehaviour
	{
		//Game Object this script should follow
		public GameObject ToGameObject;
		/// <summary>
		/// Both are cached by Init and fetched again in Update while either one is null.
		/// </summary>
		private RectTransform _toRectTransform;
		private RectTransform _thisRectTransform;
		
		//should the child be above or below its parent
		public bool ToBot;
		/// <summary>
		/// The gap, in anchored units, added on top of half of the target's height.
		/// </summary>
		public int Offset = 40;

		private void Awake()
		{
			Init();
		}

		private void Init()
		{
			if (ToGameObject != null)
			{
				_toRectTransform = ToGameObject.GetComponent<RectTransform>();
			}
			_thisRectTransform = gameObject.GetComponent<RectTransform>();
		}

		/// <summary>
		/// Set the child's Rect transform to be above or below its parent
		/// </summary>
		private void Update()
		{
			// Retrying Init lets a ToGameObject assigned after Awake, including in edit mode, be
			// picked up.
			if (_toRectTransform == null || _thisRectTransform == null)
			{
				Init();
				if (_toRectTransform == null || _thisRectTransform == null)
				{
					return;
				}
			}
			if (!ToBot)
			{
				// The check compares a world position plus half a size delta with a world
				// position, so it is rarely exactly equal and the position is reassigned on almost
				// every frame.
				if (_toRectTransform.position.y + (_toRectTransform.sizeDelta.y / 2) !=
					this.gameObject.GetComponent<RectTransform>().position.y)
				{
					// Above the target: for example, y 100 with height 60 and Offset 40 gives 100
					// + 40 + 30 = 170, with x taken from the target.
					_thisRectTransform.anchoredPosition =
						new Vector2(_toRectTransform.anchoredPosition.x,
							_toRectTransform.anchoredPosition.y + Offset + (_toRectTransform.sizeDelta.y / 2));
				}
			}
			else
			{
				if (_toRectTransform.position.y + (_toRectTransform.sizeDelta.y / 2) !=
					this.gameObject.GetComponent<RectTransform>().position.y)
				{
					// Below the target: the same numbers give 100 - 40 - 30 = 30. Both anchored
					// positions only line up when the two elements share a parent and anchors.
					_thisRectTransform.anchoredPosition =
						new Vector2(_toRectTransform.anchoredPosition.x,
							_toRectTransform.anchoredPosition.y - Offset - (_toRectTransform.sizeDelta.y / 2));
				}
			}
		}
	}
}
