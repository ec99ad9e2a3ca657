/*
 * Shows the end-of-battle window. InitWindow does all its work inside the callback it passes to
 * base.Show: it rebuilds the flag and army side panels from an EndBattleData, plays a victory or
 * defeat sound, fills the bonus and penalty rows, and sums the experience shown in FinalExp. The
 * row helpers each add one description row, and SetDefeatUnitBonus and SetLoseUnitPenalty return
 * their computed amounts into that sum. InitWindow stores _winner and _arena, which ShowWindow
 * reads later to choose where the flag slides, so ShowWindow should follow an InitWindow. Hide
 * also turns off the UI camera's colour-correction effect, which the ColorCorrection property
 * finds lazily.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Assets.Scripts.Controllers.UI
{
    /// <summary>
    /// Окно окончания сражения
    /// </summary>
    internal class EndBattleWindowController : BaseWindowController
    {
        /// <summary>
        /// Parent for the instantiated side panels; ShowWindow fades its alpha to 1.
        /// </summary>
        public CanvasGroup ContentCanvasGroup; 
        public Button OkButton;     //Кнопка выход

        public Button SaveReplayButton;     //ссылка на кнопку сохранения реплея

        /// <summary>
        /// Instantiated once per shown army: once in arena mode, twice otherwise. Each copy must
        /// carry an EndBattlePart.
        /// </summary>
        public GameObject SidePrefab;
        /// <summary>
        /// Must carry an EndBattleFlagController; one copy at a time lives under FlagRoot.
        /// </summary>
        public GameObject MainFlagPrefab;
        public Transform FlagRoot;      //Root для флага и нимба

        public Text Title;      //Заголовок конца сражения
        public Text TimeBattle; //Время сражения
        /// <summary>
        /// Панельки с бонусами/штрафами
        /// </summary>
        public GameObject BonusPanel;       //Панель для бонусов
        public GameObject PenaltyPanel;     //Панель для штрафов
        /// <summary>
        /// Each row copy must have children named Name and Count holding Text components, because
        /// the row helpers look them up by those names.
        /// </summary>
        public GameObject TextDescriptionPrefab; // префаб со строками - описание бонусов/штрафов
        public Text FinalExp;   //Строка с итоговым опытом
        /// <summary>
        /// Спрайты для основной кнопки
        /// </summary>
        public Sprite WinButton;
        /// <summary>
        /// The Win sprites are used when the player won or drew, and the Def sprites otherwise; the
        /// hover variants go into the button's highlighted state.
        /// </summary>
        public Sprite WinButtonHover;
        public Sprite DefButton;
        public Sprite DefButtonHover;

        /// <summary>
        /// Two separate one-shot sources are added in Awake, and each InitWindow plays exactly one
        /// of them.
        /// </summary>
        private GameAudioSourceController _winnerSound;
        private GameAudioSourceController _defeatSound;


        /// <summary>
        /// True only when the local user is data.WinnerId, so a draw leaves it false and ShowWindow
        /// then moves the flag to x -522 outside the arena.
        /// </summary>
        private bool _winner;   //Соответствье флагов случаю победы влево-право

        /// <summary>
        /// Set by InitWindow when data.ArenaData is not null. It hides the bonus/penalty area,
        /// keeps a single side panel and centres the flag.
        /// </summary>
        private bool _arena;

        /// <summary>
        /// Filled lazily by the ColorCorrection property.
        /// </summary>
        private ColorCorrectionCurves _colorCorrection;

        /// <summary>
        /// Kept so the next InitWindow can destroy the previous flag and side panels before
        /// building new ones, which lets the window be reused.
        /// </summary>
        private GameObject _mainFlag;   //Созданный флаг
        private readonly List<GameObject> _sides = new List<GameObject>();  //Созданные стороны армий

        /// <summary>
        /// Окно для отображения информации об исходе сражения
        /// </summary>
        public static EndBattleWindowController Instance { get; private set; }

        /// <summary>
        /// Registers the singleton, wires the buttons and creates both sound sources. Listeners
        /// added here stay for the object's lifetime, and SetActionOnButton can add more to
        /// OkButton.
        /// </summary>
        private void Awake()
        {
            Instance = this;

            //Делаем кнопку
            if (OkButton != null)
                OkButton.onClick.AddListener(() => { Hide(); });

            // The replay button is optional; when present, each click calls ReplaySaver.SaveAll.
            if (SaveReplayButton != null)
                SaveReplayButton.onClick.AddListener(() => { Service.Instance.ReplaySaver.SaveAll(); });

            _winnerSound = gameObject.AddComponent<GameAudioSourceController>();
            _winnerSound.Init("battle_victory", AudioType.EffectOnce);

            _defeatSound = gameObject.AddComponent<GameAudioSourceController>();
            _defeatSound.Init("battle_defeat", AudioType.EffectOnce);
        }

        /// <summary>
        /// Searches for the object named CameraUI only while nothing is cached. A missing object or
        /// component is therefore searched again on every access and yields null.
        /// </summary>
        private ColorCorrectionCurves ColorCorrection
        {
            get
            {
                if (_colorCorrection == null)
                {
                    GameObject ui = GameObject.Find("CameraUI");
                    if (ui != null)
                    {
                        _colorCorrection = ui.GetComponent<ColorCorrectionCurves>();
                    }
                }
                return _colorCorrection;
            }
        }

        /// <summary>
        /// Any exception inside the callback is logged, and whatever was built before it stays on
        /// screen. Nothing is built when Game.I.Me is null.
        /// </summary>
        public void InitWindow(EndBattleData data, List<string> upUntis) //Инициализация окна
        {
            base.Show(() =>
                {
                    try
                    {
                        if (Game.I.Me != null)
                        {
                            _winner = Game.I.Me.UserId == data.WinnerId;
                            // A draw counts as a win for the flag, the sound, the bonus rows and
                            // the button look.
                            bool isWeWin = _winner || data.IsDraw;
                            // Removing the earlier flag and sides first keeps repeated calls from
                            // stacking objects.
                            if (_mainFlag != null)
                                Destroy(_mainFlag);
                            foreach (var side in _sides)
                            {
                                if (side != null)
                                    Destroy(side);
                            }
                            _sides.Clear();
                            GameObject mainFlag = Instantiate(MainFlagPrefab);
                            _mainFlag = mainFlag;
                            mainFlag.transform.SetParent(FlagRoot, false);
                            mainFlag.transform.localPosition = Vector3.zero;
                            mainFlag.GetComponent<EndBattleFlagController>().Init(Game.I.Me.UserId, isWeWin, true, data.ArenaData);

                            if (isWeWin)
                                _winnerSound.Play();
                            else
                                _defeatSound.Play();

                            // Old rows are cleared before new ones are added, so each call shows
                            // only this battle.
                            Helper.DeleteAllChild(BonusPanel);
                            Helper.DeleteAllChild(PenaltyPanel);

                            //бонусы и штрафы
                            if (isWeWin)
                            {
                                // On a draw this row shows the draw label but still uses
                                // data.WinBonus.
                                SetWinnnerBonus(data.WinBonus, data.IsDraw);
                            }


                            _arena = data.ArenaData != null;

                            // The defeated-units row is added whether the player won or lost. Its
                            // count stays 0 when data.Exp is null, because gainExp is then false.
                            int defeatUnitExp = 0;
                            defeatUnitExp = SetDefeatUnitBonus(defeatUnitExp, data.Exp != null);
                            if (!isWeWin)
                            {

                                // Only a losing player gets the lose-bonus row, and it goes under
                                // the penalty panel.
                                SetLoseBonus(data.LoseBonus);
                            }

                            int loseExp = 0;
                            // The losses row is always added; its value is zero or negative.
                            loseExp = SetLoseUnitPenalty(loseExp, data.Exp != null);

                            // Example: a win with WinBonus 50, enemy losses of tier 2 and tier 3,
                            // one own tier 1 loss and ratio 10 gives defeatUnitExp 50 and loseExp
                            // -10, so exp = 50 - 10 + 50 = 90.
                            int exp = (isWeWin ? data.WinBonus : data.LoseBonus) + loseExp + defeatUnitExp;

                            // The draw case is tested first, so a draw never shows the victory or
                            // defeat title.
                            Title.text = !data.IsDraw
                                             ? isWeWin
                                                   ? Helper.GetLocalizationString("ui_endbattle_victory")
                                                   : Helper.GetLocalizationString("ui_endbattle_defeat")
                                             : Helper.GetLocalizationString("ui_endbattle_draw");

                            TimeBattle.text = string.Format(Helper.GetLocalizationString("loc_time_battle"),
                                                            Helper.GetMinutes(data.BattleTime));

                            FinalExp.text = exp.ToString();

                            //если это арена, то бонусы/штрафы не выводим и не показываем нам не свой воин
                            BonusPanel.transform.parent.gameObject.SetActive(!_arena);

                            // Arena mode shows only the local player's allies in one centred panel
                            // with its name hidden. Sibling index 1 places that panel right after
                            // the content group's first child.
                            if (_arena)
                            {
                                var playerSide = Instantiate(SidePrefab);
                                _sides.Add(playerSide);
                                playerSide.transform.SetParent(ContentCanvasGroup.transform, false);
                                playerSide.transform.SetSiblingIndex(1);
                                EndBattlePart playerSideController = playerSide.GetComponent<EndBattlePart>();
                                playerSideController.InitWindow(data,
                                                                GameState.Instance.DynamycMap.GetAllAllyUnit(GameState.Instance.MyId), isWeWin);
                                playerSideController.HideName();
                                // Resets x to 0 to centre the panel while keeping the prefab's y
                                // and z.
                                playerSide.transform.localPosition =
                                    new Vector3(0, playerSide.transform.localPosition.y, playerSide.transform.localPosition.z);
                            }
                            else
                            {
                                // Outside the arena, the panels are split by data.WinnerId rather
                                // than by the local player: the winner's allies and the winner's
                                // enemies.
                                var winSide = GameState.Instance.DynamycMap.GetAllAllyUnit(data.WinnerId);
                                var loseSide = GameState.Instance.DynamycMap.GetAllEnemyUnit(data.WinnerId);

                                var allySide = Instantiate(SidePrefab);
                                _sides.Add(allySide);
                                allySide.transform.SetParent(ContentCanvasGroup.transform, false);
                                // The winner's panel always gets true and is shifted 1050 units
                                // right of its prefab position. The loser's panel keeps its prefab
                                // position and gets true only on a draw.
                                allySide.GetComponent<EndBattlePart>().InitWindow(data, winSide, true);
                                allySide.transform.localPosition =
                                    new Vector3(allySide.transform.localPosition.x + 1050,
                                                allySide.transform.localPosition.y, allySide.transform.localPosition.z);

                                var enemySide = Instantiate(SidePrefab);
                                _sides.Add(enemySide);
                                enemySide.transform.SetParent(ContentCanvasGroup.transform, false);
                                enemySide.GetComponent<EndBattlePart>().InitWindow(data, loseSide, data.IsDraw);
                            }

                            // красивая кнопка ок
                            OkButton.GetComponent<Image>().sprite = !isWeWin ? DefButton : WinButton;

                            var state = new SpriteState();
                            state.highlightedSprite = !isWeWin ? DefButtonHover : WinButtonHover;
                            state.pressedSprite = !isWeWin ? DefButton : WinButton;
                            state.disabledSprite = !isWeWin ? DefButton : WinButton;
                            OkButton.spriteState = state;
                        }
                    }
                    catch (Exception ex)
                    {
                        GameState.Instance.Logger.LogException(ex.ToString());
                    }
                });
        }

        /// <summary>
        /// After a 0.8 s wait via Waiter, slides FlagRoot to y 424 over 0.6 s: x 0 in the arena,
        /// 522 for the winner, -522 otherwise. The content fades in over the same 0.6 s, using the
        /// flags from the last InitWindow.
        /// </summary>
        public void ShowWindow()
        {
            Waiter.Instance.Wait(0.8f, () =>
                {
                    Vector2 position = _arena
                                           ? new Vector2(0, 424)
                                           : _winner
                                                 ? new Vector2(522, 424)
                                                 : new Vector2(-522, 424);

                    FlagRoot.DOLocalMove(position, 0.6f).SetEase(Ease.OutCubic);
                    ContentCanvasGroup.DOFade(1f, 0.6f);
                });
        }

        /// <summary>
        /// Subtracts Tier × WarpointExperienceRatio for each of the player's dead units, adds the
        /// row under the penalty panel and returns the new total. For example, dead tiers 1 and 2
        /// with ratio 10 take 0 to -30. With gainExp false, the passed value is shown unchanged.
        /// </summary>
        private int SetLoseUnitPenalty(int expLose, bool gainExp) //Выводим штрафные очки за потери
        {
            GameObject go = Instantiate(TextDescriptionPrefab);

            if (gainExp)
            {
                foreach (var unit in GameState.Instance.DynamycMap.GetMyDeadUnits())
                {
                    expLose -= unit.Tier * Game.I.Config.WarpointExperienceRatio;
                }
            }
            Helper.GetChildByName(go, "Name").GetComponent<Text>().text = Helper.GetLocalizationString("end_battle_lose");
            var expLoseText = Helper.GetChildByName(go, "Count").GetComponent<Text>();
            // Only a negative result gets the fixed colour from Helper.Parse; zero keeps the
            // prefab colour.
            if (expLose < 0)
                expLoseText.color = Helper.Parse("850101");
            expLoseText.text = expLose.ToString();

            // SetParent keeps the world transform by default, which can alter the local scale, so
            // the scale is reset to 1 right after.
            go.transform.SetParent(PenaltyPanel.transform);
            go.transform.localScale = new Vector3(1, 1, 1);

            return expLose;
        }

        /// <summary>
        /// Shows bonusExp exactly as given. The value enters the total in InitWindow, not here.
        /// </summary>
        private void SetLoseBonus(int bonusExp) //Выводим бонусные очки за проигрыш
        {
            var go = Instantiate(TextDescriptionPrefab);
            Helper.GetChildByName(go, "Name").GetComponent<Text>().text = Helper.GetLocalizationString("end_battle_lose_bonus");
            var bonusExpLoseText = Helper.GetChildByName(go, "Count").GetComponent<Text>();
            if (bonusExp < 0)
                bonusExpLoseText.color = Helper.Parse("850101");
            bonusExpLoseText.text = bonusExp.ToString();

            go.transform.SetParent(PenaltyPanel.transform);
            go.transform.localScale = new Vector3(1, 1, 1);
        }

        /// <summary>
        /// Mirrors SetLoseUnitPenalty for enemy dead units: it adds Tier × ratio per unit and puts
        /// the uncoloured row under the bonus panel. For example, one tier 3 enemy with ratio 10
        /// adds 30.
        /// </summary>
        private int SetDefeatUnitBonus(int expForDefeat, bool gainExp)
        {

            if (gainExp)
            {
                foreach (var unit in GameState.Instance.DynamycMap.GetEnemyDeadUnits())
                {
                    expForDefeat += unit.Tier * Game.I.Config.WarpointExperienceRatio;
                }
            }

            var go = Instantiate(TextDescriptionPrefab);
            Helper.GetChildByName(go, "Name").GetComponent<Text>().text = Helper.GetLocalizationString("endbattle_defeat");
            Helper.GetChildByName(go, "Count").GetComponent<Text>().text = expForDefeat.ToString();

            go.transform.SetParent(BonusPanel.transform);
            go.transform.localScale = new Vector3(1, 1, 1);
            return expForDefeat;
        }


        /// <summary>
        /// isDraw only switches the label; the number is whatever expBonus the caller passes.
        /// </summary>
        private void SetWinnnerBonus(int expBonus, bool isDraw = false)//Выводим бонусные очки за Победу
        {
            var go = Instantiate(TextDescriptionPrefab);
            Helper.GetChildByName(go, "Name").GetComponent<Text>().text = !isDraw
                                                                              ? Helper.GetLocalizationString("end_battle_victory")
                                                                              : Helper.GetLocalizationString("ui_endbattle_draw");
            Helper.GetChildByName(go, "Count").GetComponent<Text>().text = expBonus.ToString();

            go.transform.SetParent(BonusPanel.transform);
            go.transform.localScale = new Vector3(1, 1, 1);
        }

        /// <summary>
        /// Adds a listener without removing earlier ones, so each call stacks one more action that
        /// runs alongside Hide on every click.
        /// </summary>
        public void SetActionOnButton(UnityAction call)
        {
            if (OkButton != null)
                OkButton.onClick.AddListener(call);
        }



        /// <summary>
        /// Runs base.Hide first, then disables colour correction when the CameraUI component was
        /// found.
        /// </summary>
        public override void Hide()
        {
            base.Hide();

            if (ColorCorrection != null)
            {
                ColorCorrection.enabled = false;
            }
        }
    }
}
