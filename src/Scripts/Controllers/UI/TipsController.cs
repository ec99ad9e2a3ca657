/*
 * Shows a panel of tip texts drawn from localization in random order. The list is built once, by
 * FixedUpdate polling until the game config exists. Next and Prev step a wrapping index through it
 * and display the tip at that index, and Hide fades the panel out. Instance points at the last
 * component to wake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Tools;
using DG.Tweening;
using Assets.Logic.LogicBushido.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class TipsController : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// Holds localization keys, not texts; each key is resolved to text when shown.
        /// </summary>
        private List<string> _tips = new List<string>();

        public Text Content;
        public CanvasGroup ContentCanvas;

        private bool _inited;

        public static TipsController Instance { get; private set; }

        /// <summary>
        /// Index into _tips; it starts at 0 and Init does not reset it.
        /// </summary>
        private int _counter = 0;
        #endregion

        #region Main

        /// <summary>
        /// Первичная инициализация.
        /// </summary>
        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Проверяет инициализацию и инициализирует подсказки.
        /// </summary>
        public void FixedUpdate()
        {
            // Polled every physics step until the config exists; _inited makes Init run only once.
            if (_inited || Game.I.Config == null)
                return;
            Init();
        }

        /// <summary>
        /// Инициализация.
        /// </summary>
        public void Init()
        {
            _inited = true;
            // Keeps keys that contain both "guide" and "txt" except the four listed guide numbers,
            // then shuffles them by sorting on a fresh random Guid per key, so the order differs
            // from run to run.
            _tips =
                Game.I.Config.Localization.Text.Keys.Where(x => x.Contains("guide") && x.Contains("txt")
                                                               && !x.Contains("guide07") && !x.Contains("guide12") &&
                                                               !x.Contains("guide11") && !x.Contains("guide13")).OrderBy
                    (a => Guid.NewGuid()).ToList();
        }

        /// <summary>
        /// Вывести подсказку.
        /// </summary>
        private void Show()
        {       
            if (_tips.Count == 0)
                return;
            // The running fade is killed first so that a pending fade-out can't override this
            // fade-in.
            ContentCanvas.DOKill();
            ContentCanvas.DOFade(1, 0.3f);
            // The panel catches clicks while shown.
            ContentCanvas.blocksRaycasts = true;
            Content.transform.DeleteAllChild();
            InlineTextIcons.Instance.SetTextWithIconsOnInactive(Content, Helper.GetLocalizationString(_tips[_counter]));
        }

        /// <summary>
        /// Перейти к следующей подсказке и вывести ее.
        /// </summary>
        public void ShowNext()
        {
            Next();
            Show();
        }

        /// <summary>
        /// Скрыть панель подсказок.
        /// </summary>
        public void Hide()
        {
            ContentCanvas.DOKill();
            // Turned off before the fade starts so the panel stops taking clicks during the 0.3 s
            // fade-out.
            ContentCanvas.blocksRaycasts = false;
            ContentCanvas.DOFade(0, 0.3f);
        }

        /// <summary>
        /// Перейти к следующей подсказке.
        /// </summary>
        public void Next()
        {
            if (_tips.Count == 0)
                return;
            // Wraps forward: with 5 tips, index 4 goes to 0.
            _counter = (_counter == _tips.Count - 1) ? 0 : _counter + 1;
            Show();
        }

        /// <summary>
        /// Перейти к предидущей подсказке.
        /// </summary>
        public void Prev()
        {
            if (_tips.Count == 0)
                return;
            // Wraps backward: with 5 tips, index 0 goes to 4.
            _counter = (_counter == 0) ? _tips.Count - 1 : _counter - 1;
            Show();
        }

        #endregion
    }
}
