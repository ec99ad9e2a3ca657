/*
 * Runs single-player campaigns by forwarding mission and campaign queries to CampaignController.I,
 * putting single-player services into GameState, and keeping a SkyNet object that plays the
 * computer's turns. SkyNet listens for round-start and pause events, and when it is not the local
 * player's turn it waits, then sends a move action and an AI action. SkyNet sends everything
 * through GameState.Instance.ActionSender, so that sender must be set, for example by
 * InitSingleGame, before an AI turn fires.
 */
using System.Collections;
using Assets.Scripts.Controllers.UI.Campaign;
using Assets.Bot;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.BotComponents;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using static Assets.Logic.LogicBushido.Data.CampaignData;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.SinglePlayer;
using Assets.Logic.LogicBushido.SinglePlayer.AI;
using Assets.Scripts.Core;
using UnityEngine;

namespace Assets.Scripts.Single
{
    public class ClientCampaignController : ICampaign
    {
        private SkyNet _skyNet;

        public void DestroySkyNet()
        {
            if (_skyNet == null)
            {
                return;
            }

            // Destroying the GameObject also removes the SkyNet component, whose OnDestroy
            // detaches its event handlers.
            Object.Destroy(_skyNet.gameObject);
        }

        public Mission GetMission(int missionNum)
        {
            // missionNum is used directly as the index into the selected campaign's Missions.
            return CampaignController.I.SelectedCampaign.Missions[missionNum];
        }

        public int GetMisionId()
        {
            return CampaignController.I.SelectedMissionId;
        }

        public int GetCampaignID()
        {
            return CampaignController.I.SelectedCampaignId;
        }

        public void InitAI()
        {
            if (_skyNet == null)
            {
                var go = new GameObject("SkyNet");
                // DontDestroyOnLoad keeps the AI object alive across scene loads, so one SkyNet
                // can serve later missions.
                Object.DontDestroyOnLoad(go);
                // AddComponent runs Awake, which calls AwakeInit, so the first creation needs no
                // explicit AwakeInit call.
                _skyNet = go.AddComponent<SkyNet>();
            }
            else
            {
                // AwakeInit replaces its subscriptions on each call, so repeated InitAI calls add
                // no duplicate handlers.
                _skyNet.AwakeInit();
            }
        }

        public void InitSingleGame()
        {
            GameState.Instance.ActionFactory = new GameActionFactory();
            GameState.Instance.ActionSender = new SinglePlayerActionSender();
            GameState.Instance.ViewUpdater = new GameViewUpdater();
        }
    }

    public class SkyNet : MonoBehaviour
    {
        /// <summary>
        /// id юнитов, которыми управляет ИИ
        /// </summary>
        private const string _myId = "User";
        private AI _ai;
        private MoveActionMaker _maMaker;
        private BotNeuronGameInfo bgi;

        private void Awake()
        {
            AwakeInit();
        }

        /// <summary>
        /// Each call builds a fresh AI, game info and move maker, and installs the new game info
        /// and a client validation reporter in GameState, so any earlier bot state is discarded.
        /// </summary>
        public void AwakeInit()
        {
            _ai = new BotAI();
            bgi = new BotNeuronGameInfo();
            _maMaker = new MoveActionMaker();
            GameState.Instance.SetGameInfoController(bgi);
            GameState.Instance.ValidatorReporter = new ClientReportValidation();
            bgi.SetId(_myId);
            GameEventHolder.Instance.OnNewRoundStart -= OnNewRoundStart;
            GameEventHolder.Instance.OnGamePaused -= OnNewRoundStart;
            GameEventHolder.Instance.OnNewRoundStart += OnNewRoundStart;
            // Pause and round start share one handler, so a pause also re-checks whose turn it is.
            GameEventHolder.Instance.OnGamePaused += OnNewRoundStart;
        }

        private void OnDestroy()
        {
            GameEventHolder.Instance.OnNewRoundStart -= OnNewRoundStart;
            GameEventHolder.Instance.OnGamePaused -= OnNewRoundStart;
        }

        private void OnNewRoundStart()
        {
            // StopAllCoroutines keeps at most one pending AI turn: a pause followed by a round
            // start within three seconds restarts the wait instead of queuing two turns.
            if (!GameState.Instance.CurrentRoom.IsMyTurn())
            {
                bgi.SetId(_myId);
                StopAllCoroutines();
                StartCoroutine(DoSomeAction());
            }
            else
            {
                bgi.SetId(_myId);
                StopAllCoroutines();
            }
        }
        private void StartNewRound()
        {
            GameState.Instance.ActionSender.SendAction(ActionType.StartNewRound, new IntParams { Param = 0 });
        }

        private IEnumerator StartNewRoundCorotine()
        {
            yield return new WaitForSeconds(2);
            GameState.Instance.ActionSender.SendAction(ActionType.StartNewRound, new IntParams { Param = 0 });
        } 

        private IEnumerator DoSomeAction()
        {
            yield return new WaitForSeconds(3);
            var oldMyId = GameState.Instance.MyId;
            var curUnit = GameState.Instance.CurrentRoom.SelectedUnit;
            // The game info is switched to the owner of the selected unit, so the move maker and
            // AI work from that unit's side.
            bgi.SetId(GameState.Instance.DynamycMap.GetUnitByUniqId(GameState.Instance.CurrentRoom.SelectedUnit).OwnerId);
            Pair<ActionType, object> moveAction;
            // The finally block restores the previous id even if building the move throws.
            try
            {
                moveAction = MakeMoveAction();
            }
            finally
            {
                bgi.SetId(oldMyId);
            }
            if (moveAction != null)
            {
                GameState.Instance.ActionSender.SendAction(moveAction.Item1, moveAction.Item2);
            }
            // If the move changed the selected unit, the turn has already passed, and the AI
            // action step is skipped.
            if (curUnit.Equals(GameState.Instance.CurrentRoom.SelectedUnit))
            {
                bgi.SetId(GameState.Instance.DynamycMap.GetUnitByUniqId(GameState.Instance.CurrentRoom.SelectedUnit).OwnerId);
                var pair = _ai.GetAction();
                bgi.SetId(oldMyId);
                if (pair != null)
                {
                    GameState.Instance.ActionSender.SendAction(pair.Item1, pair.Item2);
                    // The next round is only requested when the action left the same unit
                    // selected. Otherwise the action itself ended the turn, and a second StartNewRound
                    // would skip a turn.
                    if (curUnit.Equals(GameState.Instance.CurrentRoom.SelectedUnit))
                    {
                        StartNewRound();
                    }
                }
                else
                {
                    // When the AI has no action, the round is ended directly so play does not
                    // stall on the computer's turn.
                    GameState.Instance.ActionSender.SendAction(ActionType.StartNewRound, new IntParams { Param = 0 });
                }
            }
            else
            {
                bgi.SetId(oldMyId);
            }
        }

        private Pair<ActionType, object> MakeMoveAction()
        {
            return _maMaker.MakeMoveAction();
        }
    }
}
