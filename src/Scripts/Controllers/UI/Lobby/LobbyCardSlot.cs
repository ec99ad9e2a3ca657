/*
 * Drop target for warband slots: when a lobby card that is not already in a slot is dropped here,
 * it asks the grid controller for a free owned id with that code and adds it to the warband and
 * grid, unless none is free or the per-code limit is reached.
 */
using System;
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Controllers.UI.Lobby
{
	class LobbyCardSlot : MonoBehaviour, IEventSystemHandler, IDropHandler
	{
		public void OnDrop(PointerEventData eventData)
		{
			Debug.Log("Card drop!");
			if (DragController.DragElement == null || Helper.EmptyString(LobbyCardController.CurrentCard.CardCode))
			{
				return;
			}
			if (LobbyController.I != null && !DragController.DragElement.GetComponent<LobbyCardController>().InSlot)
			{
				// The code comes from the static CurrentCard set in OnBeginDrag, while InSlot is
				// read from DragElement.
				string cardIdInPack = PlatformSelector.Instance.GetCurrentLobbyCardController().GetCardIdInPack(LobbyCardController.CurrentCard.CardCode);
				if (Helper.EmptyString(cardIdInPack) || LobbyController.I.SelectedCards.Count((string x) => Game.I.Me.Army.PlayerCards[x] == LobbyCardController.CurrentCard.CardCode) >= Game.I.Config.MaxUniqWarbandCards)
				{
					return;
				}
				LobbyController.I.AddCardToWarband(cardIdInPack);
				PlatformSelector.Instance.GetCurrentLobbyCardController().AddCardToGrid(cardIdInPack);
			}
		}
	}
}
