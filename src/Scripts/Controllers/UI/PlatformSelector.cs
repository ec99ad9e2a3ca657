/*
 * Chooses between two sets of lobby controllers, page-based or scrolling, behind shared
 * interfaces, from one lazily created instance. Callers ask it for the current card controller and
 * unit-list controller instead of using the concrete classes.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Controllers.UI.UIInterfaces;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI
{
    /// <summary>
    /// Контроллер для выбора платформы, либо будет отображаться страница в лобби, либо будет задействован скроллинг
    /// </summary>
    public class PlatformSelector
    {
        private static PlatformSelector _instance;


        /// <summary>
        /// True selects the page controllers. It is set in the constructor and nothing here changes
        /// it, so the page branches are the ones taken.
        /// </summary>
        private bool _pageControllers;

        public static PlatformSelector Instance
        {
            // Created on first access.
            get { return _instance ?? (_instance = new PlatformSelector()); }
        }

        public PlatformSelector()
        {
            _pageControllers = true;
        }

        public bool IsPage()
        {
            return _pageControllers;
        }

        public ILobbyCardController GetCurrentLobbyCardController()
        {
            if (_pageControllers)
            {
                return LobbyCardsPageController.I == null ? null : LobbyCardsPageController.I as ILobbyCardController;
            }
            else
            {
                return LobbyCardsController.I == null ? null : LobbyCardsController.I as ILobbyCardController;
            }
        }

        public IUnitListController GetCurrentUnitListController()
        {
            if (_pageControllers)
            {
                return UnitListPageController.I == null ? null : UnitListPageController.I as IUnitListController;
            }
            else
            {
                return AlterUnitScrollControll.I == null ? null : AlterUnitScrollControll.I as IUnitListController;
            }

        }
    }
}
