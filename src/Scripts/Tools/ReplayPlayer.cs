/*
 * Plays back a recorded game. It loads map data and a list of per-step unit snapshots, installs a
 * replay room and view updater in the shared GameState, and queues each step's animations into
 * that updater. Play hooks AnimationViewController's completion callback to NextActionPlay, so
 * each finished batch of animations advances one step and plays it, until the steps run out and
 * the rating window opens. Stop clears the queue and swaps the callback to SetNext, so a later
 * completion only moves the counter. InitMap must run before InitUnitState, which reads the game
 * info and room that InitMap creates.
 */
namespace Assets.Scripts.Tools
{
    using Logic.LogicBushido.Core;
    using Logic.LogicBushido.Data;
    using Logic.LogicBushido.Data.GameReplay;
    using Logic.LogicBushido.Views;
    using Scripts.Common;
    using Scripts.Controllers;
    using Scripts.Core;
    using System.Collections.Generic;
    using System.Linq;

    public class ReplayPlayer
    {
        /// <summary>
        /// Index into _unitDatas. It can equal the list's Count after the last step.
        /// </summary>
        private int _currentStep;
        private List<ReplayStepHolder> _unitDatas;
        private GameReplayGameInfo _gi;

        /// <summary>
        /// The step is stored even when it is out of range, and only an in-range step refreshes the
        /// view. With 5 steps, SetStep(5) leaves _currentStep at 5 and changes nothing on screen,
        /// which NextActionPlay then treats as the end.
        /// </summary>
        public void SetStep(int step)
        {
            _currentStep = step;
            if (_currentStep < _unitDatas.Count)
            {
                ReplayViewController.Instance.SetCurrentStep(_currentStep);
                // The cast below assumes the current room is a GameReplayRoom, as set by InitMap
                // or Play.
                GameState.Instance.ViewUpdater.UpdateBases();
                ((GameReplayRoom) GameState.Instance.CurrentRoom).SetUnitCurrentState(_unitDatas[_currentStep]);
            }
        }

        /// <summary>
        /// Rebuilds the unit views for replay and installs a fresh view updater that builds
        /// animations through ReplayAnimationFactory, unlike Play's plain GameViewUpdater.
        /// </summary>
        public void InitCurrentStep()
        {
            AnimationViewController.I.gameObject.SetActive(true);
            AnimationViewController.I.DestroyUnits();
            AnimationViewController.I.InitUnits();
            AnimationViewController.I.SetupUnitsReplayer();
            var viewUpdater = new GameViewUpdater();
            viewUpdater.AnimationFactory = new ReplayAnimationFactory();
            GameState.Instance.ViewUpdater = viewUpdater;
        }

        public void ReInitTokenVies()
        {
            MapViewController.I.RemoveAllMapToken();
            // Map tokens are removed either way, but token views are rebuilt only when the room
            // has a token manager.
            if (GameState.Instance.CurrentRoom.MapTokenManager != null)
                GameState.Instance.CurrentRoom.MapTokenManager.ReInitTokenViews();
        }

        public void SetUserId(GameReplayGameInfo gi, string ID)
        {
            gi.ID = ID;
        }

        public void InitMap(ReplayMapData Data)
        {
            _gi = new GameReplayGameInfo();
            GameState.Instance.SetGameInfoController(_gi);
            var replayMapData = Data;
            GameState.Instance.CurrentRoom = new GameReplayRoom(replayMapData);
            MapViewController.I.gameObject.SetActive(true);
            MapViewController.I.InitReplayMap(replayMapData);
        }

        /// <summary>
        /// Indexes element 0, so an empty list throws here.
        /// </summary>
        public void InitUnitState(List<ReplayStepHolder> unitDatas)
        {
            _currentStep = 0;
            _unitDatas = unitDatas;
            ((GameReplayRoom) GameState.Instance.CurrentRoom).SetUnitCurrentState(_unitDatas[_currentStep]);
            // Relies on _gi from InitMap and tags it with the owner of the room's selected unit.
            SetUserId(_gi, GameState.Instance.CurrentRoom.GetSelectedUnit.OwnerId);
        }

        public void Play()
        {
            var gi = new GameReplayGameInfo();
            GameState.Instance.SetGameInfoController(gi);
            var replayMapData = Service.Instance.DataBase.GetField<ReplayMapData>("replayMapData");
            _unitDatas = Service.Instance.DataBase.GetField<List<ReplayStepHolder>>("StepHolder");
            _currentStep = 0;
            GameState.Instance.CurrentRoom = new GameReplayRoom(replayMapData);
            ((GameReplayRoom) GameState.Instance.CurrentRoom).SetUnitCurrentState(_unitDatas[_currentStep]);
            MapViewController.I.gameObject.SetActive(true);
            MapViewController.I.InitReplayMap(replayMapData);
            AnimationViewController.I.gameObject.SetActive(true);
            AnimationViewController.I.DestroyUnits();
            AnimationViewController.I.InitUnits();
            // The single-player unit setup runs before the replayer setup.
            if (GameState.Instance.IsSinglePlayer)
            {
                AnimationViewController.I.SetupUnits(true);
            }
            AnimationViewController.I.SetupUnitsReplayer();
            GameState.Instance.ViewUpdater = new GameViewUpdater();
            // Makes playback self-driving: each completed animation batch calls NextActionPlay,
            // which moves to the next step.
            AnimationViewController.I.AllAnimationCompleteAction = NextActionPlay;
            PlayOne();
        }

        public void NextActionPlay()
        {
            SetNext();
            // Once SetNext has pushed the index past the last step, playback ends with the rating
            // window for the current meta replay.
            if (_currentStep < _unitDatas.Count)
            {
                PlayOne();
            }
            else
            {
                WindowManager.Instance.Load(WindowManager.WindowName.ReplayRatingWindow);
                ReplayRaitingWindowController.Instance.Show(ReplayWindowController.CurrentMetaReplay, null);
            }
        }

        public void PlayAll()
        {
            AnimationViewController.I.AllAnimationCompleteAction = NextActionPlay;
            PlayOne();
        }

        private void SetNext()
        {
            SetStep(_currentStep + 1);
        }

        public void PlayOne()
        {
            // A step with only filtered animations would never fire the completion callback, so it
            // is skipped at once. Consecutive such steps recurse once per step.
            if (_unitDatas[_currentStep].Animations.Count(x => !UnsupportedType(x.AnimationType)) == 0)
            {
                NextActionPlay();
                return;
            }

            foreach (var anim in _unitDatas[_currentStep].Animations)
            {
                if (UnsupportedType(anim.AnimationType))
                {
                    continue;
                }

                // The First flag decides which of the two view updater queues receives the
                // animation.
                if (anim.First)
                {
                    GameState.Instance.ViewUpdater.AddAnimation(anim.AnimationType,
                        anim.param1,
                        anim.param2,
                        anim.param3,
                        anim.param3);
                }
                else
                {
                    GameState.Instance.ViewUpdater.AddAnimationSecond(anim.AnimationType,
                        anim.param1,
                        anim.param2,
                        anim.param3,
                        anim.param3);
                }
            }
        }

        /// <summary>
        /// Returns true for round and turn markers, windows, rewards, level-ups and battle-end
        /// events, which replay playback skips. Every other type is played.
        /// </summary>
        public static bool UnsupportedType(AnimationType type)
        {
            switch (type)
            {
                case AnimationType.EndRoundNo:
                case AnimationType.UpdateAvailableMove:
                case AnimationType.StartNewTurn:
                case AnimationType.ShowAvailableMoveAnimation:
                case AnimationType.FinishBattle:
                case AnimationType.ShowFinishBattleWindow:
                case AnimationType.UnitsLevelUpWindow:
                case AnimationType.EndBattle:
                case AnimationType.QuestWindow:
                case AnimationType.CoinsForWinFinishBattle:
                case AnimationType.CompleteQuestWindow:
                case AnimationType.OpenCharInfoWindow:
                case AnimationType.LevelUp:
                case AnimationType.GiveCampaignReward:
                case AnimationType.ArenaChestReward:
                case AnimationType.ShowNewRound:
                    return true;
            }

            return false;
        }

        public int GetStepCount()
        {
            return _unitDatas.Count;
        }

        public int GetCurrentStep()
        {
            return _currentStep;
        }

        public void Stop()
        {
            AnimationViewController.I.ClearAnimationQueue();
            // After the queue is cleared, a later completion only advances the step and starts no
            // new animations. PlayAll restores the full chain.
            AnimationViewController.I.AllAnimationCompleteAction = SetNext;
        }
    }
}
