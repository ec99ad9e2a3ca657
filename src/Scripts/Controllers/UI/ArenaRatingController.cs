/*
 * Builds the arena rating list once, in Awake, with one element per entry of Game.I.ArenaRating,
 * numbered by position starting at 1.
 */
using System;

using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers;
using Assets.Scripts.Tools;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
	public class ArenaRatingController : BaseWindowController
	{
		public Transform ListRoot;
		public GameObject ArenaRatingListElement;

		public static ArenaRatingController Instance { get; private set; }

		public void Awake()
		{
			try
			{
				Instance = this;
				Init();
			}
			catch (System.Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}


		public void Init()
		{
			var i = 1;
			foreach (var arenaRating in Game.I.ArenaRating)
			{
				var element = GameObject.Instantiate(ArenaRatingListElement);
				// Passing false keeps the prefab's local layout values instead of its world
				// position.
				element.transform.SetParent(ListRoot, false);
				element.GetComponent<PlayerArenaRatingController>().Init(arenaRating, i);
				i++;
			}
		}
	}
}
