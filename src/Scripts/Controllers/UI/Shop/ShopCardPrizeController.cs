/*
 * Shows a card prize by tinting both ray images with the card's quality colour, starting the ray
 * animation and passing the unit id to the card view.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Shop
{
	class ShopCardPrizeController : MonoBehaviour
	{
		public Image FirstRay;
		public Image SecondRay;
      
		public Animator RayAnimator;
		public CardViewController CardView;

		public void Init(string unitId)
		{
			// An empty id leaves the rays and card view untouched.
			if (Helper.EmptyString(unitId))
			{
				return;
			}
            
			var startColor = Helper.Parse(Game.I.Config.UnitQualityColors[(int)Game.I.Config.Cards[unitId].Quality]);
			// Alpha starts at zero, so only the colour's RGB carries over to the rays.
			startColor.a = 0f;
			FirstRay.color = startColor;
			SecondRay.color = startColor;

			RayAnimator.SetBool("show", true);
            
			CardView.Init(unitId);
		}
	}
}
