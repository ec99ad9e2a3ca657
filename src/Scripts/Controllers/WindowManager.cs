using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Loads window prefabs from Resources on request and keeps at most one instance of each window
    /// name.
    /// </summary>
    public class WindowManager : MonoBehaviour
    {
        public static WindowManager Instance { get; private set; }

        /// <summary>
        /// Each name is matched with a prefab path through WindowPrefabPaths; a name with no entry
        /// can never be loaded.
        /// </summary>
        public enum WindowName
        {
            None,                        //действий нет
            PlayerProfile,               //профиль игрка
            DailyQuest,                  //задания
            GuideBook,                   //справочник
            LevelUp,                     //уровень отряда поднят
            LegueUp,                     //статус лиги изменён
            Authorization,               //авторизация и регистрация
            CampaignReward,              //объявление о награде
            SellConfirmation,            //подтверждение продажи юнита
            EndBattle,                   //объявление о завершении битвы
            UnitLevelUp,                 //объявление о повышении уровня юнита
            DailyQuestComplete,          //объявление о выполнении ежедневного задания
            ConnectionClosed,            //объявление о завершении соединения
            TutorialNotification,        //оповещение о завершении текущего раунда (для туториала)
            OpenBattle,                  //битва осуществляется на открытом поле
            AchievementReward,           //объявление о получении новой награды
            CampaignOnDev,               //объявление о статусе битвы в кампании
            Confirmation,                //подтверждение выбранного действия
            ForgotPass,                  //форма восстановления пароля
            SteamFriends,                //список друзей из Steam
            Settings,                    //настройки игры
            Achievements,                //достижения
            ArenaBuy,                    //покупка места на арене
			ArenaRatingWindow,			 //окно рейтинга арены
			CampaignShopWindow,          //окно магазина в кампании
            EndBattleCampaignWindow,      //окно с ивентами
            PVEeventDescriptionWindow,    //окно с информацией о новом ивенте
            ReplayWindow,                 //окно с списком доступных записей.
            ReplayRatingWindow,           //окно оценки записи
            ReplayEditWindow,             //окно редактирования параметров записи
            MapAvailableWindow,
            RankUp,                       //окно о повышении ранга
            NewSeason,                    //окно о начале нового сезона
            NewModeAvailable,             //окно о том что доступен новый режим игры
            iOSVersionUpdate,             //окно о доступности обновления приложения
            Beta,
        }

        [Serializable]
        public struct WindowPath
        {
            public WindowName WindowName;
            public string Path;
        }

        public WindowPath[] WindowPrefabPaths;
        public Canvas WindowCanvas;
        Dictionary<WindowName, GameObject> _windows;

        /// <summary>
        /// These windows switch the window canvas scaler to match on height while they are open and
        /// back to width when they close.
        /// </summary>
        public WindowName[] IgnoreScaleWindows;

        void Awake()
        {
            _windows = new Dictionary<WindowName, GameObject>();
            // Instance is set in Awake, so calls to Load made before this object wakes find no
            // manager.
            Instance = this;
        }

        /// <summary>
        /// Does nothing if the window is already open or has no path. When several entries share a
        /// name, the first one is used. Any exception is logged, not thrown.
        /// </summary>
        public void Load(WindowName name, Transform root = null)
        {
            try
            {
                if (!_windows.ContainsKey(name))
                {
                    if (WindowPrefabPaths.Any(x => x.WindowName == name))
                    {
                        GameObject windowPrefab = Resources.Load<GameObject>(WindowPrefabPaths.First(x => x.WindowName == name).Path);
                        // When the prefab path does not resolve, nothing is recorded, so
                        // WindowIsActive stays false.
                        if (windowPrefab == null) return;
                        GameObject spawn = Instantiate(windowPrefab);
                        // When no root is given, the window is attached under this manager; false
                        // keeps the prefab's local layout.
                        spawn.transform.SetParent(root == null ? transform : root, false);
                        _windows.Add(name, spawn);

                        if (IgnoreScaleWindows.Contains(name))
                        {
                            // Closing any one of these windows sets the scaler back to 0, even if
                            // another one of them is still open.
                            WindowController.I.WindowCanvasScaler.matchWidthOrHeight = 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public void UnLoad(WindowName name)
        {
            if (_windows.ContainsKey(name))
            {
                if (IgnoreScaleWindows.Contains(name))
                {
                    WindowController.I.WindowCanvasScaler.matchWidthOrHeight = 0;
                }

                Destroy(_windows[name]);
                _windows.Remove(name);

                // Unused assets are freed one frame later, after Destroy has finished, so the
                // window's assets can be released.
                StartCoroutine(Unload());
            }
        }

        private IEnumerator Unload()
        {
            yield return new WaitForEndOfFrame();
            Resources.UnloadUnusedAssets();
        }

        public void CloseAll()
        {
            // Works on a copy of the keys because UnLoad removes entries while the loop runs.
            foreach (var window in _windows.Keys.ToList())
            {
                // An entry whose window object is already destroyed stays in the table and still
                // reports as active.
                if (_windows[window] != null)
                {
                    var controller = _windows[window].GetComponent<BaseWindowController>();
                    if (controller != null)
                    {
                        controller.Hide();
                    }
                    UnLoad(window);
                }
            }
        }

        /// <summary>
        /// True only while the window is in the table, not whether it is currently visible.
        /// </summary>
        public bool WindowIsActive(WindowName name)
        {
            return _windows.ContainsKey(name);
        }
    }
}
