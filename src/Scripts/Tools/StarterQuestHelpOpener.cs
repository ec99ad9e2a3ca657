/*
 * Shows Window while the pointer is over this UI element and hides it when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Tools
{
	public class StarterQuestHelpOpener : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
	{

		public GameObject Window;

		public void OnPointerEnter (PointerEventData eventData)
		{
			Window.SetActive(true);
		}

		public void OnPointerExit (PointerEventData eventData)
		{
			Window.SetActive(false);
		}
	}
}
