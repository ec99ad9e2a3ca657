/*
 * Drives the lobby warband selector, which has a main button showing the chosen warband's icon and
 * title and an animated dropdown of slot icons. Awake registers the instance, colours and locks
 * the slots from config, applies the saved selection and gives each tooltip its index. While the
 * dropdown is open, FixedUpdate closes it when a held left-button press lands outside every
 * WarbandSelector-tagged object or on a MenuButton. The click handlers switch to the Collection
 * screen and then either open the arena or PVE warband views or switch the active skirmish warband
 * and reload the unit list.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    class WarbandController : MonoBehaviour
    {
        /// <summary>
        /// Awake points this at the most recently awoken instance.
        /// </summary>
        public static WarbandController I { get; private set; }

        public Animator ToggleAnimator;

        public Button SelectedWarbadButton;
        public Button SelectedWarbadButtonSmall;
        public Button GlobalCloseAreaButton;

        public RectTransform SelectorRoot;
        public RectTransform ArrowRoot;

        public Toggle SelectorTogglle;

        public List<Image> WarbandSelctorIcons;

        public List<TooltipTarget> Tooltips;
        public TooltipTarget ArenaWarbandTooltip;
        public TooltipTarget GreyWarbandTooltip;
        public TooltipTarget GreenWarbandTooltip;
        public TooltipTarget PVEWarbandTooltip;
        public TooltipTarget WarbandTooltip;
        public TooltipTarget MainButtonTooltip;
        public TooltipTarget CampaignWarbandTooltip;

        public Text Title;

        /// <summary>
        /// Only ToggleWarbandSelectors flips this, which keeps the animator's isShow flag and the
        /// close-area button in step with it.
        /// </summary>
        bool _isOn;

        /// <summary>
        /// Indices 2 and 3 get fixed localized titles instead of a config slot name, and serve as
        /// tooltip data.
        /// </summary>
        public const int ArenaIndex = 2;
        public const int PVEWarbandIndex = 3;

        public WarbandIconStruct[] WarbandsData;
        private int _selectedWarbandIndex;

        private PointerEventData _pe;
        private readonly List<RaycastResult> _hits = new List<RaycastResult>();

        public int SelectedWarbandIndex
        {
            get { return _selectedWarbandIndex; }
            // The value and the main tooltip data are stored even when no WarbandsData entry
            // matches; the icon and title change only on a match, using the first matching entry.
            set
            {
                _selectedWarbandIndex = value;

                MainButtonTooltip.Data = _selectedWarbandIndex;

                if (WarbandsData.Any(x => x.WarbandIndex == _selectedWarbandIndex))
                {
                    WarbandIconStruct currentWarbandData = WarbandsData.First(x => x.WarbandIndex == _selectedWarbandIndex);

                    SelectedWarbadButton.spriteState = currentWarbandData.SpriteState;
                    SelectedWarbadButton.GetComponent<Image>().sprite = currentWarbandData.Icon;

                    // For example, 2 gives the arena title, 3 gives the scenario key, and 0 uses
                    // WarbandSlotsInfo[0].NameCode.
                    Title.text = _selectedWarbandIndex == ArenaIndex
                                     ? Helper.GetLocalizationString("arena_warband_title")
                                     : _selectedWarbandIndex == PVEWarbandIndex ? Helper.GetLocalizationString(
                                         "tooltip_scenario_warband") : Helper.GetLocalizationString(Game.I.Config.WarbandSlotsInfo[_selectedWarbandIndex].NameCode);
                }
            }
        }
                
        void Awake()
        {
            I = this;
            
            
            InitSelectorColors();
            // Setting the property rather than the field applies the saved warband's icon and
            // title at start-up.
            SelectedWarbandIndex = Game.I.Me.SelectedWarbandId;

            for (int i = 0; i < Tooltips.Count; i++)
            {
                // Each tooltip gets its list position, so Tooltips[1].Data is 1.
                Tooltips[i].Data = i;
            }

            ArenaWarbandTooltip.Data = ArenaIndex;
            CampaignWarbandTooltip.Data = PVEWarbandIndex;
            GreenWarbandTooltip.Data = 1;
            GreyWarbandTooltip.Data = 0;
            PVEWarbandTooltip.Data = PVEWarbandIndex;
        }

        void FixedUpdate()
        {
            if (Input.GetMouseButton(0))
            {
                _pe = new PointerEventData(EventSystem.current) {position = Input.mousePosition};
                EventSystem.current.RaycastAll(_pe, _hits);

                if (_hits.Count > 0)
                {
                    // The dropdown closes if the hits lack the WarbandSelector tag, or if any hit
                    // is tagged MenuButton, even when a selector was also hit.
                    if (!_hits.Any(x => x.gameObject.tag.Equals("WarbandSelector")) || _hits.Any(x => x.gameObject.tag.Equals("MenuButton")))
                    {
                        if (_isOn)
                            ToggleWarbandSelectors();
                    }
                }
            }
        }


        public void OnWarbandClick(int numWarband)
        {
            // Indices at or past the owned warband count are ignored; with two warbands, 2 returns
            // without changing anything.
            if (Game.I.Me.Warbands.Items.Count <= numWarband) return;

            LobbyController.I.SelectedWarbandType = WarbandData.WarbandType.Skirmish;
            GameState.Instance.Emiter.SwitchWarband(numWarband);
            if (PlatformSelector.Instance.GetCurrentUnitListController() != null)
            {
                PlatformSelector.Instance.GetCurrentUnitListController().ReInitUnits();
            }
        }

        private void InitSelectorColors()
        {
            int i = 0;
            foreach (Image warbandSelctorIconse in WarbandSelctorIcons)
            {
                // Icons beyond MaxWarbandsCount keep their current colour and state.
                if (i >= Game.I.Config.MaxWarbandsCount) break;
                warbandSelctorIconse.color = Helper.Parse(Game.I.Config.WarbandSlotsInfo[i].ColorHex);

                // Slots numbered above DefaultWarbandSlotCount are locked; with a default of 2,
                // slots 0 to 2 stay usable, and from 3 on the Group child is hidden, the button is
                // disabled and Block is shown.
                warbandSelctorIconse.transform.FindChild("Group").gameObject.SetActive(!(i >= Game.I.Config.DefaultWarbandSlotCount + 1));

                warbandSelctorIconse.GetComponent<Button>().interactable = !(i >= Game.I.Config.DefaultWarbandSlotCount + 1);

                warbandSelctorIconse.transform.FindChild("Block").gameObject.SetActive((i >= Game.I.Config.DefaultWarbandSlotCount + 1));
                i++;
            }
        }

        public void ToggleWarbandSelectors()
        {
            _isOn = !_isOn;

            ToggleAnimator.SetBool("isShow", _isOn);
            GlobalCloseAreaButton.gameObject.SetActive(_isOn);
        }

        public void OnArenaWarbandClick()
        {
            MainMenuController.I.SwitchScreen(MainMenuController.MenuScreenE.Collection, true);
            LobbyArenaController.Instance.OpenWarbands();
        }

        public void OnPVEWarbandClick()
        {
            MainMenuController.I.SwitchScreen(MainMenuController.MenuScreenE.Collection, true);
            LobbyArenaController.Instance.OpenPVEWarbands();
        }

        public void Hide()
        {
            // Does nothing while closed, so it can be called freely.
            if (!_isOn) return;
            ToggleWarbandSelectors();
        }

        public void OnSkirmishWarbandClick()
        {
            MainMenuController.I.SwitchScreen(MainMenuController.MenuScreenE.Collection, true);
            OnWarbandClick(Game.I.Me.SelectedWarbandId);
        }

        public void OnSkirmishWarbandClick(int id)
        {
            // The id is stored first so that OnWarbandClick switches to the new selection.
            Game.I.Me.SelectedWarbandId = id;
            MainMenuController.I.SwitchScreen(MainMenuController.MenuScreenE.Collection, true);
            OnWarbandClick(Game.I.Me.SelectedWarbandId);
        }


        /// <summary>
        /// Links a warband index to the sprite state and icon that the main button shows for it.
        /// </summary>
        [System.Serializable]
        public struct WarbandIconStruct
        {
            public int WarbandIndex;
            public SpriteState SpriteState;
            public Sprite Icon;
        }
    }
}
