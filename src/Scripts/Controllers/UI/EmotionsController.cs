/*
 * Drives the multiplayer emote bar. It builds one button per configured emotion, marks the local
 * player's allied unit hexes as targets, sends the chosen emotion for a unit to the server and
 * plays it on that unit's animator, then locks the buttons for a configured timeout. SendEmote
 * starts the lock through CanEmote and _needWait, and Update counts time until the timeout and
 * reopens it. Show and Hide switch the bar through PauseUIHelper and track its state in _isActive.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Common;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class EmotionsController : MonoBehaviour
    {
        public GameObject EmotionPrefab;
        public Vector2 EmotionSize;

        public VerticalLayoutGroup VerticalLayout;
        public RectTransform VerticalLayoutRoot;

        public GameObject TargetHexPrefab;

        /// <summary>
        /// Nothing here assigns it; SendEmote reads its Type and passes it on together with
        /// EmotionDialogIndex.
        /// </summary>
        public Emotion SelectedEmotion;
        public int EmotionDialogIndex;
        private bool _canEmote = true;
        private bool _canTarget;
        private List<OneEmotionController> _emotionsControllers;

        /// <summary>
        /// Starts from the game setting and DisableEmotionOpponent can change it later, but Show
        /// still checks the setting itself.
        /// </summary>
        private bool _disableEmotions = Game.I.Settings.DisableEmotions;
        private bool _isActive = true;
        private float _lastTime;
        private bool _needWait;
        private List<GameObject> _targetUnitsIcons;

        public bool CanTarget
        {
            get { return _canTarget; }
            set
            {
                _canTarget = value;

                if (_canTarget)
                {
                    // One marker is spawned per allied hex. Each marker is raised 55 on y and
                    // shifted by -1300 on z from the hex's world position.
                    var hexes = GameState.Instance.DynamycMap.GetAllAllyUnitHex(Game.I.Me.UserId);
                    foreach (var hex in hexes)
                    {
                        var target = Instantiate(TargetHexPrefab);
                        var pos = MapViewHelper.HexToWorld(hex, 0f);
                        pos.y += 55;
                        pos.z -= 1300;
                        target.transform.SetParent(MapViewController.I.MoveAreaRoot);
                        target.transform.localPosition = pos;
                        target.GetComponent<HexInfoController>().Init(HexInfoType.Emote);
                        target.SetActive(true);
                        _targetUnitsIcons.Add(target);
                    }
                }
                else
                {
                    foreach (var target in _targetUnitsIcons)
                        Destroy(target);
                }
            }
        }

        public bool CanEmote
        {
            get { return _canEmote; }
            set
            {
                _canEmote = value;

                // Every button follows the lock state. Turning emotes back on also clears the
                // timer, so the next cooldown starts from zero.
                foreach (var oneEmotionController in _emotionsControllers)
                {
                    oneEmotionController.SetInteractable(_canEmote);
                }

                if (_canEmote)
                {
                    _lastTime = 0;
                    _needWait = false;
                }
            }
        }

        public bool DisableEmotionOpponent
        {
            get { return _disableEmotions; }
            set
            {
                _disableEmotions = value;

                // Without a PauseUIHelper only the flag changes, since Show and Hide both call
                // into it.
                if (PauseUIHelper.I != null)
                {
                    if (_disableEmotions) Hide();
                    else Show();
                }
            }
        }

        public void Show()
        {
            if (_isActive == false && Game.I.Settings.DisableEmotions == false)
            {
                PauseUIHelper.I.ToggleEmotionsBar(true);
                _isActive = true;
            }
        }

        public void Hide()
        {
            if (_isActive)
            {
                PauseUIHelper.I.ToggleEmotionsBar(false);
                _isActive = false;
            }
        }

        public static EmotionsController Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
            // Instance is set first, so it is assigned even in a single-player room. There the
            // object is switched off before its lists are created or the bar is built.
            if (GameState.Instance.CurrentRoom.GetType() == typeof (SinglePlayerRoom))
            {
                gameObject.SetActive(false);
                return;
            }
            _targetUnitsIcons = new List<GameObject>();
            _emotionsControllers = new List<OneEmotionController>();
            InitEmotions();
        }

        private void Update()
        {
            if (_needWait)
            {
                // With a timeout of 3 seconds at 60 frames per second, about 180 frames add
                // deltaTime before CanEmote flips back and ends the wait.
                if (_lastTime >= Game.I.Config.EmotionTimeout)
                {
                    CanEmote = true;
                }
                else
                {
                    _lastTime += Time.deltaTime;
                }
            }
        }

        public void SendEmote(string unitId)
        {
            if (!CanEmote) return;

            // Targeting is closed first so its hex markers are destroyed, and then the lock
            // starts. The emote goes to the server and is also played locally at once.
            CanTarget = false;
            CanEmote = false;
            _needWait = true;
            SocketCloud.Emote(SelectedEmotion.Type, EmotionDialogIndex, unitId);
            Emote(unitId, SelectedEmotion, EmotionDialogIndex);
        }

        public void Emote(string unitId, Emotion emotion, int emotionDialogIndex)
        {
            var unitAnim = AnimationViewController.I.GetUnitAnimator(unitId);
            // An id with no animator is ignored without error.
            if (unitAnim == null)
                return;
            unitAnim.Emote(emotion, emotionDialogIndex);
        }

        public void InitEmotions()
        {
            var negatives = new List<Emotion>();
            var all = Game.I.Config.Emotions;

            // OrderBy is stable, so emotions with equal Negative values keep their config order.
            negatives = all.OrderBy(x => x.Negative).ToList();

            // The root height fits every emotion plus its spacing: 6 emotions of height 80 with
            // spacing 10 give 6*(80+10) = 540.
            VerticalLayoutRoot.sizeDelta = new Vector2(EmotionSize.x,
                Game.I.Config.Emotions.Count*(EmotionSize.y + VerticalLayout.spacing));

            foreach (var emotion in negatives)
            {
                var oneEmotion = Instantiate(EmotionPrefab);
                var controller = oneEmotion.GetComponent<OneEmotionController>();
                controller.Init(emotion);
                _emotionsControllers.Add(controller);
                // Passing false keeps the prefab's local layout rather than its world position.
                oneEmotion.transform.SetParent(VerticalLayoutRoot, false);
            }
        }
    }
}
