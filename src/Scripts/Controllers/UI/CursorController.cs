/*
 * Holds the cursor sprites for standard, usage, card, emote, melee and ranged states, the Image
 * that would display them, pointer raycast buffers and name strings. Awake hides the cursor object
 * at startup, and Update does nothing.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class CursorController : MonoBehaviour
    {
        public Sprite StandartSprite;
        public Sprite UsageSprite;
        public Sprite CardSprite;
        public Sprite EmoteSprite;
        public Sprite CursorMelee;
        public Sprite CursorRange;
        public Image CursorImage;
        
        private PointerEventData _pe;
        private List<RaycastResult> _hits;

        private string UsableObject = "UsableObject";
        private string WarbandSelector = "WarbandSelector";
        private string AttackObject = "Attack";
        private string ShootObject = "Shoot";
        private string MenuButton = "MenuButton";

        private CursorType _currentType;
        public void Awake()
        { 
            // The cursor object stays hidden until something else activates it.
            gameObject.SetActive(false);   
        }

        public void Update()
        {
        }
    }
}
