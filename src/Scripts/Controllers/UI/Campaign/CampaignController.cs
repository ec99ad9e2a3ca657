/*
 * Drives the campaign map screen, from opening a campaign's scroll to launching one of its
 * missions. ShowCampaignScroll checks the campaign's restrictions, sets the current campaign, sets
 * which buttons are visible and remembers the choice in PlayerPrefs. OnShowCampaignMap then fades
 * the map in, rebuilds the mission buttons, path dots and flag from the player's passed missions,
 * and animates the newest ones dropping into place. Clicking a mission or the flag checks whether
 * it may be played and whether a saved room exists, then walks the unit figure along the mission
 * paths before starting the single-player map. Most paths read shared state: _currentCampaign, the
 * player's PassedMission list and the objects under DynamicObjects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using static Assets.Logic.LogicBushido.Data.CampaignData;
using Assets.Logic.LogicBushido.SinglePlayer;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Controllers.UI.UIInterfaces;
using Assets.Scripts.Core;
using Assets.Scripts.Data;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Campaign
{
	using Campaign = Assets.Logic.LogicBushido.Data.CampaignData.Campaign;

	public class CampaignController : MonoBehaviour
		{
		/// <summary>
		/// Restored from the "OpenedCampaignId" PlayerPrefs key in Awake; -1 means no scroll is
		/// reopened in Start.
		/// </summary>
		public int OpenedCampaignId; // Хранит кампанию которая открыта последней
	    public Animator CampaignViewer; // Анимация

		public CanvasGroup CloseButtonCanvasGroup;
		public CanvasGroup PVEWarbandCanvasGroup;
		public CanvasGroup ChangeDiferentCanvasGroup;
		public CanvasGroup RefreshCampaignCanvasGroup;


		public CanvasGroup DynamicObjectsCanvasGroup;
        public Image CampaignBack;
        public Transform DynamicObjects;
        public Text CampignNameText;
        public GameObject MissionButtonPrefab;
        public GameObject DisableMissionButtonPrefab;
        public GameObject PathPointPrefab;
        public GameObject DisablePathPointPrefab;

		public GameObject OpenWarbandButton;
		public GameObject RefreshCampaignButton;
		/// <summary>
		/// Shown only for a PVE event campaign with no passed missions, or after a progress reset.
		/// </summary>
		public GameObject ChangeDiferentButton; //Кнопка режимов сложности кампании
        public GameObject CoinsGO;
        public Text CoinsCount;

	    /// <summary>
	    /// Index in this list matches the integer value of a Dificulty, so SetDiference can show
	    /// exactly one button per level.
	    /// </summary>
	    public List<GameObject> ChangeDiferentButtons; //Кнопки сложности чтобы они показывались индивидуально

        /// <summary>
        /// Path dots of the newest segment, the ones leading from the last passed mission to a
        /// mission not yet passed; Animate hides them and AnimateDots fades them in one by one.
        /// </summary>
        private List<GameObject> _dotsFinalList = new List<GameObject>();

        /// <summary>
        /// Set by ShowCampaignScroll only after the restrictions pass; SelectedCampaignId and
        /// everything that depends on it read from it.
        /// </summary>
        private Campaign _currentCampaign;
	    /// <summary>
	    /// Campaign found in Awake from the player's SelectedCampaignId; FillCampaignMapUnselected
	    /// and TryToSave work on it instead of _currentCampaign.
	    /// </summary>
	    private Campaign _tempCampaign;

		[Serializable]
        public struct CampaignFlag
        {
            public int CampaignId;
            public GameObject Flag;
        }

        /// <summary>
        /// Links each campaign id to its flag prefab; InitMissions takes the first entry whose id
        /// matches.
        /// </summary>
        public CampaignFlag[] Flags;

        public List<Sprite> BoxSprites;

        /// <summary>
        /// Index into the selected campaign's Missions, -1 until MoveUnitToMission sets it.
        /// </summary>
        private int _selectedMission = -1;

        /// <summary>
        /// Views registered through AddUpdateElements, refreshed together by UpdateLocks.
        /// </summary>
        private List<IUpdateInfo> _views = new List<IUpdateInfo>();

        public Transform Unit; // животное

        public Image UnitIcon;
        public GameObject ReplayIcon;
        
        public float DurationAnimationUnit; // длительность анимации движения животного

        public float DurationPauseToStart; // пауза перед стартом миссии

        private CanvasGroup _canvasGroupe;

        /// <summary>
        /// Offsets added to mission coordinates so the unit figure, and the points on its path, sit
        /// beside the mission button instead of on top of it.
        /// </summary>
        public float OffsetUnitX;
        public float OffsetUnitY;
        /// <summary>
        /// Offsets added to the coordinates of the mission that is not yet passed to place the
        /// flag.
        /// </summary>
        public float OffsetFlagX;
        public float OffsetFlagY;

        public MissionScene CutScene; // кат сцена

        private GameAudioSourceController _gameAudioSourceController; // звук старта миссии

	    /// <summary>
	    /// Flag instance built by InitMissions and destroyed by ResetCampaign; Animate drops it
	    /// onto _finalFlagPosition.
	    /// </summary>
	    private GameObject _currentFlag;
	    private Vector3 _finalFlagPosition;

	    /// <summary>
	    /// Button of the mission not yet passed; when several such missions are built, the last one
	    /// processed is kept here.
	    /// </summary>
	    private GameObject _currentMission;
	    private GameAudioSourceController _poofAudio;//звук падения кубика
	    private Vector3 _finalMissionPosition;


        public int SelectedMissionId { get { return _selectedMission; } }
		/// <summary>
		/// Index of the last entry in PassedMission, so -1 when that list is empty and 0 when the
		/// player has no data for the campaign; SetUnitFigureToMission and CalculatePath treat -1
		/// as the signal to do nothing.
		/// </summary>
		public int LastMissionId
        {
            get
            {
                var currentCampaign = Game.I.Me.Campaigns.FirstOrDefault(x => x.CampaignId == SelectedCampaignId);
                if (currentCampaign == null)
                {
                    return 0;
                }
                return currentCampaign.PassedMission.Count - 1;
            }
        }

		/// <summary>
		/// ElementAtOrDefault gives null while _selectedMission is -1 or out of range, so callers
		/// get null instead of an exception.
		/// </summary>
		public Mission SelectedMission { get { return SelectedCampaign.Missions.ElementAtOrDefault(_selectedMission); } }
        public int SelectedCampaignId { get { return _currentCampaign.CampaignId; } }
        public Campaign SelectedCampaign
        {
            get
            {
                // First throws if the id is not in CampaignsList, so _currentCampaign must come
                // from that list.
                return Game.I.Campaigns.CampaignsList.First(x => x.CampaignId == SelectedCampaignId);
            }
        }

        public static Campaign GetCampaignById(int campaignId)
        {
            return Game.I.Campaigns.CampaignsList.First(x => x.CampaignId == campaignId);
        }

        public static CampaignController I
        {
            get;
            private set;
        }

        private void Awake()
        {
            try
            {
                // The static instance is set before the audio setup, so it is assigned even if a
                // later line throws into the catch.
                I = this;
                // The landing sound for the flag in Animate lives on this object; the start sound
                // below is attached to the shared AudioController object.
                _poofAudio = gameObject.AddComponent<GameAudioSourceController>().Init("fall_finish", AudioType.EffectOnce);

                _gameAudioSourceController = AudioController.I.gameObject.AddComponent<GameAudioSourceController>();
                _gameAudioSourceController.Init("start_level", AudioType.EffectOnce);
                _tempCampaign = Game.I.Campaigns.CampaignsList.FirstOrDefault(x => x.CampaignId == Game.I.Me.SelectedCampaignId);
				// -1 when the key is absent, which stops Start from reopening a scroll.
				OpenedCampaignId = PlayerPrefs.HasKey("OpenedCampaignId") ? PlayerPrefs.GetInt("OpenedCampaignId") : -1;
			}
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

		/// <summary>
		/// The mission id at the end of PassedMission, or 0 when the player has no data or no
		/// passed missions; unlike LastMissionId this is a value from the list and not a count.
		/// </summary>
		public int CurrentUnitMissionPosition
		{
            get
			{
                var currentCampaign = Game.I.Me.Campaigns.FirstOrDefault(x => x.CampaignId == SelectedCampaignId);
				if (currentCampaign == null)
				{
                    return 0;
				}
				return currentCampaign.PassedMission.Count <= 0 ? 0 : currentCampaign.PassedMission[currentCampaign.PassedMission.Count - 1];
			}
		}

		void Start()
        {
            try
			{
			    // Reopening passes byButton false so the PVE event description window is not shown
			    // again on a restored scroll.
			    _canvasGroupe = GetComponent<CanvasGroup>();
				if (OpenedCampaignId != -1)
				{
					ShowCampaignScroll(OpenedCampaignId, false);
				}
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
		}

		public void ShowAvailableCampaign(Campaign campaign)
		{
			
		}

		/// <summary>
		/// Draws the map for _tempCampaign: faded and without mission objects when the player has
		/// no data for it, full color with missions otherwise.
		/// </summary>
		public void FillCampaignMapUnselected()
		{
			LoadMapBack(_tempCampaign.MapBackImageName);
			var playerCampaignData = Game.I.Me.Campaigns.All(x => x.CampaignId != _tempCampaign.CampaignId);

			// если игрок не учавствует в кактус квесте
			if (playerCampaignData)
			{
			    LobbyCampaignController.Instance.SaveButtonBig.gameObject.SetActive(false);

				// Alpha is set to 0.5 on the parsed color so the map reads as faded.
				Color campColor = Helper.Parse("c68b48"); //блёклый цвет
				campColor.a = 0.5f;
				InitMapColor(campColor);
				DynamicObjects.gameObject.SetActive(false);
			}
			else
            {
                InitMapColor(new Color(1f, 1f, 1f, 1f));
                // Old mission objects are cleared before InitMissions adds new ones, or the
                // previous map's buttons and dots would stay.
                ResetCampaign();
                DynamicObjects.gameObject.SetActive(true);
                InitMissions(_tempCampaign.CampaignId);
            }

		    Unit.gameObject.SetActive(false);
		}

		/// <summary>
		/// Saves the choice to the emitter and to the local player only when the player already has
		/// data for that campaign; otherwise nothing changes.
		/// </summary>
		public void TryToSave()
		{
			if (Game.I.Me.Campaigns.Any(x => x.CampaignId == _tempCampaign.CampaignId))
			{
				GameState.Instance.Emiter.SaveSelectedCampaign(_tempCampaign.CampaignId);
				Game.I.Me.SelectedCampaignId = _tempCampaign.CampaignId;
			}
		}

		public void InitCampaignMap()
        {
			DynamicObjects.gameObject.SetActive(true);
		    Unit.gameObject.SetActive(true);
		    ResetCampaign();
            // Sprite name is "camp" plus the id padded to two digits plus "_map", e.g. id 5 gives
            // "camp05_map".
            CampaignBack.sprite = BushidoAssetManager.Instance.GetSprite("camp" + _currentCampaign.CampaignId.ToString().PadLeft(2, '0') + "_map");

            LoadMapBack(SelectedCampaign.MapBackImageName);
            InitMissions(SelectedCampaignId);
            if (CampaignSelectorController.Instance != null)
            {
                CampaignSelectorController.Instance.FillTexts();
            }
        }

        public void ShowCampaignScroll(int campaignId)
        {
            ShowCampaignScroll(campaignId, true);
        }

		public void Test()
        {
            _currentCampaign = Game.I.Campaigns.CampaignsList.First(x => x.CampaignId == 5);
			_selectedMission = 0;
        }

        /// <summary>
        /// byButton is true when the player opened the scroll directly and false when Start
        /// restores it from PlayerPrefs.
        /// </summary>
        public void ShowCampaignScroll(int campaignId, bool byButton)
        {
            try
            {
                var campaign = Game.I.Campaigns.CampaignsList.First(x => x.CampaignId == campaignId);

                // Each unmet restriction adds its localized text and a space; an empty string at
                // the end means every restriction passed.
                string restrictions = string.Empty;
                if (campaign.Restrictions != null)
                {
                    foreach (var restriction in campaign.Restrictions)
                    {
                        var condition = restriction;
                        if (!UiCondition.CheckCondition((UiCondition.ConditionType) condition.Type, condition.Data))
                        {
                            restrictions += UiCondition.GetConditionLocalization((UiCondition.ConditionType) condition.Type, condition.Data);
                            restrictions += " ";
                        }
                    }
                }

                if (restrictions != string.Empty)
                {
                    WindowController.I.Show(
                        Helper.GetLocalizationString("event_condition_warning_title"),
                        string.Format(Helper.GetLocalizationString("event_condition_warning_description"), restrictions),
                        null);
                    // The key is removed before returning so a blocked campaign is not reopened on
                    // the next Start, and _currentCampaign keeps its old value.
                    PlayerPrefs.DeleteKey("OpenedCampaignId");
                    return;
                }
                _currentCampaign = campaign;

                if (_currentCampaign.CampaignType == CampaignType.PVEEvent)
                {
                    // The description window opens only once per campaign id, tracked in
                    // GameState.OpenedCampaignDescription, and only when the player opened the
                    // scroll.
                    if (byButton && GameState.Instance.OpenedCampaignDescription.All(x => x != campaignId))
                    {
                        WindowManager.Instance.Load(WindowManager.WindowName.PVEeventDescriptionWindow, null);
                        PVEEventDescriptionWindow.Instance.Show(_currentCampaign);
                        GameState.Instance.OpenedCampaignDescription.Add(campaignId);
                    }
                }

                var playerCampaignData = Game.I.Me.Campaigns.FirstOrDefault(x => x.CampaignId == campaignId);
                // Clears the flag and every child of DynamicObjects before the new campaign's
                // objects are built.
                ResetCampaign();

                if (_currentCampaign.CampaignType == CampaignType.PVEEvent)
                {
                    CoinsGO.SetActive(true);
                    // Coins come from the save struct of the highest passed mission id; with no
                    // passed missions the counter shows 0.
                    CoinsCount.text = playerCampaignData.PassedMission.Count <= 0
                        ? "0"
                        : CampaignHelper.GetCampaignSaveStruct(campaignId, playerCampaignData.PassedMission.Max()).Coins.ToString();
                }
                else
                {
                    CoinsGO.SetActive(false);
                }

				// A PVE event with no progress offers warband and difficulty choice; once a
				// mission is passed only the refresh button is offered; other campaign types show
				// none of the three.
				if (_currentCampaign.CampaignType == CampaignType.PVEEvent && playerCampaignData.PassedMission.Count == 0)
				{
                    OpenWarbandButton.SetActive(true);
                    ChangeDiferentButton.SetActive(true);
                    RefreshCampaignButton.SetActive(false);
                    SetDiference(Game.I.Me.CampaignDificulty);
				}
                else if (_currentCampaign.CampaignType == CampaignType.PVEEvent && playerCampaignData.PassedMission.Count != 0)
                {
                    OpenWarbandButton.SetActive(false);
                    ChangeDiferentButton.SetActive(false);
                    RefreshCampaignButton.SetActive(true);
                }
                else
                {
                    OpenWarbandButton.SetActive(false);
                    ChangeDiferentButton.SetActive(false);
                    RefreshCampaignButton.SetActive(false);
                }

				CampaignBack.sprite = BushidoAssetManager.Instance.GetSprite("camp" +
                                                                             _currentCampaign.CampaignId.ToString()
                                                                                 .PadLeft(2, '0') + "_map");
                CampignNameText.text = Helper.GetLocalizationString(_currentCampaign.CampaignName + "_name");
                // The animator shows the scroll; building the mission objects happens later in
                // OnShowCampaignMap.
                CampaignViewer.SetBool("isShow", true);
                
                // Remembered so Start can reopen this campaign's scroll.
                PlayerPrefs.SetInt("OpenedCampaignId", campaignId);
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

		/// <summary>
		/// Fades the controls and map objects out over 0.3 s and only hides or destroys them in the
		/// completion callbacks, so nothing vanishes mid-fade.
		/// </summary>
		public void CloseCampaignScroll()
		{
			CloseButtonCanvasGroup.DOFade(0, 0.3f);
			PVEWarbandCanvasGroup.DOFade(0, 0.3f);
			ChangeDiferentCanvasGroup.DOFade(0, 0.3f);
            RefreshCampaignCanvasGroup.DOFade(0, 0.3f).OnComplete(() =>
            {
                CoinsGO.SetActive(false);
                OpenWarbandButton.SetActive(false);
                ChangeDiferentButton.SetActive(false);
                RefreshCampaignButton.SetActive(false);
            });
			DynamicObjectsCanvasGroup.DOFade(0, 0.3f).OnComplete(() =>
            {
				CampaignViewer.SetBool("isShow", false);
                // Turning raycasts off keeps the faded, invisible buttons from taking clicks.
                DynamicObjectsCanvasGroup.blocksRaycasts = false;
                ResetCampaign();
			});
            // Removed at once, not in a callback, so a scene change during the fade still forgets
            // the scroll.
            PlayerPrefs.DeleteKey("OpenedCampaignId");
		}

		/// <summary>
		/// Rebuilds the mission objects and starts Animate, which hides the newest flag, mission
		/// and dots and drops them in.
		/// </summary>
		public void OnShowCampaignMap()
        {
            try
			{
				CloseButtonCanvasGroup.DOFade(1, 0.3f);
				PVEWarbandCanvasGroup.DOFade(1, 0.3f);
				ChangeDiferentCanvasGroup.DOFade(1, 0.3f);
                RefreshCampaignCanvasGroup.DOFade(1, 0.3f);
				InitMissions(SelectedCampaignId);
			    DynamicObjectsCanvasGroup.DOFade(1, 0.5f);
			    DynamicObjectsCanvasGroup.blocksRaycasts = true;
			    StartCoroutine(Animate());
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        private void InitMapColor(Color color)
        {
           

        }

        private void LoadMapBack(string mapName)
        {
           
        }

        /// <summary>
        /// Builds the flag, mission buttons and path dots for a campaign from the player's passed
        /// missions, then places the unit figure; with no player data it returns and builds
        /// nothing.
        /// </summary>
        private void InitMissions(int CampaignId)
        {
            var playerCampaignData = Game.I.Me.Campaigns.FirstOrDefault(x => x.CampaignId == CampaignId);
            if (playerCampaignData == null)
            {
                return;
            }
            // Indices of every mission to draw: each passed mission plus the mission its path
            // leads to, i.e. the next one to play.
            var allPathUsed = new List<int>();
            if (playerCampaignData.PassedMission.Count == 0)
            {
                // With nothing passed only mission 0 is shown, as the first one to play.
                allPathUsed.Add(0);
            }

            Unit.gameObject.SetActive(true);

		    _currentFlag = Instantiate(Flags.First(x => x.CampaignId == CampaignId).Flag);
			_currentFlag.transform.SetParent(DynamicObjectsCanvasGroup.transform, false);
			// The prefab's click listeners are replaced with a new empty event so only the
			// listener added below runs.
			_currentFlag.GetComponent<Button>().onClick = new Button.ButtonClickedEvent();
		    _currentFlag.transform.SetAsLastSibling();
		    var mouseCollistion = _currentFlag.GetComponent<LobbyMouseCollision>();
		    if (mouseCollistion != null)
		    {
		        // The flag's hover behaviour is turned off here, so it acts only as a mission
		        // marker.
		        mouseCollistion.enabled = false;
		    }

			Unit.transform.SetAsLastSibling();
			foreach (var pmission in playerCampaignData.PassedMission)
			{
				if (!allPathUsed.Contains(pmission))
				{
					allPathUsed.Add(pmission);
					// When the passed count equals the mission count, the direction of a newly
					// added mission is not added, so nothing past the end is drawn.
					if (playerCampaignData.PassedMission.Count == GetCampaignById(CampaignId).Missions.Count)
						continue;
				}

				// Example with missions 0→1→2 and PassedMission [0,1]: 0 is added, then its
				// direction 1, then 1's direction 2, giving [0,1,2], so mission 2 gets the flag.
				if (!allPathUsed.Contains(GetCampaignById(CampaignId).Missions[pmission].Path.Direction))
				{
					allPathUsed.Add(GetCampaignById(CampaignId).Missions[pmission].Path.Direction);
				}
			}
		    // Cleared before the loop so only dots built in this pass are animated.
		    _dotsFinalList.Clear();
			foreach (var id in allPathUsed)
			{
				var mission = GetCampaignById(CampaignId).Missions[id];
				// Missions not yet passed use the playable prefab; passed ones use the disabled
				// prefab.
				var missionButtonCloned = Instantiate(!playerCampaignData.PassedMission.Contains(id) ? MissionButtonPrefab : DisableMissionButtonPrefab);
                missionButtonCloned.GetComponent<TooltipTarget>().Data = GetCampaignById(CampaignId).Missions[id].NameCode;
				missionButtonCloned.transform.SetParent(DynamicObjects, false);
				missionButtonCloned.transform.localPosition = Helper.GetVector3(mission.CoordsOnDeck);

				if (!playerCampaignData.PassedMission.Contains(id))
				{
					_currentMission = missionButtonCloned;
					_finalMissionPosition = Helper.GetVector3(mission.CoordsOnDeck);
				}
				// The loop variables are copied into locals so each listener keeps its own mission
				// and campaign ids.
				int j = id; //Copy value!
				int currentCampaignId = CampaignId; //Copy value!
				missionButtonCloned.GetComponent<Button>().onClick.AddListener(() =>
            {
                    // Mission buttons go through CanPlayMission, while the flag below goes through
                    // RestrictionComplete; both then offer the saved room if one matches or move
                    // the unit.
                    if (CanPlayMission(j))
                    {
                        if (HaveSaveData(currentCampaignId, j))
                        {
                            ShowHaveSaveDataWindow(j, currentCampaignId);
                        }
                        else
                        {
                            MoveUnitToMission(j);
                        }
                    }
                });

				if (!playerCampaignData.PassedMission.Contains(id))
				{
					// The button of a mission not yet passed is hidden because the flag stands at
					// its place and takes its clicks.
					missionButtonCloned.gameObject.SetActive(false);
                    // The flag sits at the mission's deck coordinates shifted by OffsetFlagX and
                    // OffsetFlagY.
                    _finalFlagPosition = new Vector3(GetCampaignById(CampaignId).Missions[id].CoordsOnDeck.x + OffsetFlagX, GetCampaignById(CampaignId).Missions[id].CoordsOnDeck.y + OffsetFlagY);
                    _currentFlag.transform.localPosition = _finalFlagPosition;
                    _currentFlag.GetComponent<TooltipTarget>().TooltipType = TooltipType.CAMPAIGN_LOCATION;
                    _currentFlag.GetComponent<TooltipTarget>().Data = GetCampaignById(CampaignId).Missions[id].NameCode;
					_currentFlag.GetComponent<Button>().onClick.AddListener(() =>
					{
						if (RestrictionComplete(j))
						{
							if (HaveSaveData(currentCampaignId, j))
							{
								ShowHaveSaveDataWindow(j, currentCampaignId);
							}
							else
							{
								MoveUnitToMission(j);
							}
						}
					});
					_currentFlag.SetActive(true);
				}
				else
				{
					// A passed mission hides the flag; if a mission not yet passed comes later in
					// the list, it shows the flag again.
					_currentFlag.SetActive(false);
					// Рисуем пути
					foreach (var point in mission.Path.Points)
					{
						// Dots toward a mission that is not passed yet use the bright prefab and
						// go to _dotsFinalList for the intro animation; dots between passed
						// missions use the disabled prefab.
						var dot = Instantiate(!playerCampaignData.PassedMission.Contains(mission.Path.Direction) ? PathPointPrefab : DisablePathPointPrefab);
                        if (!playerCampaignData.PassedMission.Contains(mission.Path.Direction))
                        {
                            _dotsFinalList.Add(dot);
                        }

						dot.transform.SetParent(DynamicObjects, false);
						dot.transform.localPosition = Helper.GetVector3(point);
					}
				}
            }

            SetUnitFigureToMission();
        }

        /// <summary>
        /// Play continues to the unit walk and the saved room; surrender deletes the saved room
        /// and, on Insane difficulty, resets all progress on the campaign.
        /// </summary>
        private void ShowHaveSaveDataWindow(int i, int currentCampaignId)
        {
            WindowManager.Instance.Load(WindowManager.WindowName.Confirmation, null);
            ConfirmationWindowController.Instance.Show(
                "have_save_data_title",
                "have_save_data_desc",
                () => { MoveUnitToMission(i); },
                () =>
                {
                    Service.Instance.DataBase.RemoveField("SinglePlayerRoom");
                    var saveStruct = CampaignHelper.GetCampaignSaveStruct(currentCampaignId, i);
                    // Difficulty comes from the mission's save struct when there is one, else from
                    // the player's current setting.
                    var dif = saveStruct == null ? Game.I.Me.CampaignDificulty : saveStruct.Dificulty;

                    if (dif == Dificulty.Insane)
                    {
                        //Reset campaign
                        var campaignId = currentCampaignId;
                        GameState.Instance.Emiter.ResetCampaignProgress(campaignId);
                        CampaignHelper.ResetCampaign(campaignId);
                    }
                }, "button_play", "button_surrender");
        }

        /// <summary>
        /// True only when the stored "SinglePlayerRoom" data belongs to both the given campaign and
        /// the given mission.
        /// </summary>
        private bool HaveSaveData(int campaignId, int missionId)
        {
            var data = Service.Instance.DataBase.GetField<CampaignRoomSaveStruct>("SinglePlayerRoom", false);
            if (data != null && data.CampaignId == campaignId && data.MissionId == missionId)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Destroy in Unity takes effect at the end of the frame, so the removed children are still
        /// listed under DynamicObjects until then.
        /// </summary>
        private void ResetCampaign()
        {
            Unit.gameObject.SetActive(false);
            Destroy(_currentFlag);
            foreach (Transform t in DynamicObjects)
            {
                Destroy(t.gameObject);
            }
        }

        /// <summary>
        /// Only mission 0 is checked against the campaign's restrictions; every other mission
        /// passes. The localized texts of unmet restrictions are joined without spaces into the
        /// warning window.
        /// </summary>
        public bool RestrictionComplete(int missionNum)
        {
            // CampaignsList is indexed here by position using the campaign id.
            var campaign = Game.I.Campaigns.CampaignsList[SelectedCampaignId];
            if (missionNum == 0)
            {
                string restrictions = string.Empty;
                if (campaign.Restrictions != null)
                {
                    foreach (var restriction in _currentCampaign.Restrictions)
                    {
                        if (
                            !UiCondition.CheckCondition((UiCondition.ConditionType)restriction.Type, restriction.Data))
                        {
                            restrictions += UiCondition.GetConditionLocalization((UiCondition.ConditionType)restriction.Type,
                                restriction.Data);
                        }
                    }
                }
                if (restrictions != string.Empty)
                {
                    WindowController.I.Show(
                        Helper.GetLocalizationString("event_condition_warning_title"),
                        string.Format(Helper.GetLocalizationString("event_condition_warning_description"), restrictions),
                        null);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// PVE event missions can always be played. Otherwise a mission above the highest passed id
        /// is refused; the highest one itself can be replayed unless the difficulty is Insane;
        /// lower ones and a missing player record give false.
        /// </summary>
        public bool CanPlayMission(int missionNum)
        {
            // Если это мап не кактус квест
            var campaign = Game.I.Campaigns.CampaignsList[SelectedCampaignId];
            if (campaign.CampaignType == CampaignType.PVEEvent)
            {
                return true;
            }
            var playerCampaignData = Game.I.Me.Campaigns.FirstOrDefault(x => x.CampaignId == SelectedCampaignId);
            //Прогресс текущего игрока по компании
            if (playerCampaignData != null)
            {
                // Highest passed mission id, e.g. PassedMission [0,1,2] gives 2, so mission 3 is
                // refused and mission 2 may be replayed.
                int actualMission = playerCampaignData.PassedMission.Max();
                if (actualMission < missionNum)
                {
                    return false;
                }
                if (actualMission == missionNum)
                {
                    var saveStruct = CampaignHelper.GetCampaignSaveStruct(SelectedCampaignId, actualMission);
                    var dif = saveStruct == null ? Game.I.Me.CampaignDificulty : saveStruct.Dificulty;
                    if (dif == Dificulty.Insane)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        public void MoveUnitToMission(int missionNum)
        {
            _selectedMission = missionNum;
            // Clicks stay blocked during the unit's walk; StartMission lifts the block after the
            // load begins.
            Helper.BlockAllClick(true);
            var path = new List<Vector3>();
            // The walk starts at the last passed position, i.e. LastMissionId.
            CalculatePath(ref path, LastMissionId, missionNum);
            MoveUnit(path, () =>
            {
                // Reads _selectedMission, which was set at the top of this method.
                StartMission(_selectedMission);
            });
        }

        public void StartMission(int missionNum)
        {
            _gameAudioSourceController.Play();

            // CampaignsList is indexed by position using the campaign id here as well.
            var mission = Game.I.Campaigns.CampaignsList[SelectedCampaignId].Missions[missionNum];
            if (mission.CutScene != null)
            {
                // When the mission has no cut scene the previous CutScene value is kept.
                CutScene = mission.CutScene;
            }

            LoaderController.I.StartLoad(LoaderController.TypeLoad.LOADING);
            // A fresh SinglePlayerActionController is set before the StartSingleMap action runs.
            GameState.Instance.SinglePlayerActions = new SinglePlayerActionController();
            GameController.ExecuteAction(ActionType.StartSingleMap, missionNum);
            Helper.BlockAllClick(false);
        }

        /// <summary>
        /// Places the unit figure at the mission indexed by LastMissionId, sets its campaign
        /// pointer sprite and shows the replay icon when that mission may be played again.
        /// </summary>
        public void SetUnitFigureToMission()
        {
            // No passed missions means there is no position for the figure, so it stays hidden.
            if (LastMissionId == -1)
            {
                Unit.gameObject.SetActive(false);
                return;
            }
            Unit.localPosition = new Vector3(SelectedCampaign.Missions[LastMissionId].CoordsOnDeck.x + OffsetUnitX, SelectedCampaign.Missions[LastMissionId].CoordsOnDeck.y + OffsetUnitY);
			// Sprite name is "pointer" plus the campaign id in two digits, e.g. 7 gives
			// "pointer07"; when no sprite is found the current icon stays.
			string spriteName = string.Format("pointer{0:00}", SelectedCampaign.CampaignId);
			var sp = BushidoAssetManager.Instance.GetSprite(spriteName);
			if (sp != null)
			{
				UnitIcon.sprite = BushidoAssetManager.Instance.GetSprite(spriteName);
				UnitIcon.SetNativeSize(); 
			}
			

		    if (CanPlayMission(LastMissionId))
		    {
		        ReplayIcon.SetActive(true);
		    }
		    else
		    {
		        ReplayIcon.SetActive(false);
		    }

            Unit.gameObject.SetActive(true);
        }

        private void MoveUnit(List<Vector3> missionPath, UnityAction callback)
        {
            ReplayIcon.SetActive(false);
            // An empty path, e.g. when the unit already stands at the target mission, runs the
            // callback at once without a tween.
            if (missionPath.Count == 0)
            {
                callback.Invoke();
                return;
            }
            // CatmullRom makes a smooth curve through the points, taking DurationAnimationUnit
            // seconds in total.
            Unit.DOLocalPath(missionPath.ToArray(), DurationAnimationUnit, PathType.CatmullRom).OnComplete(() =>
            {
                callback.Invoke();
            });
        }

		/// <summary>
		/// Builds the walk recursively one step at a time: forward steps follow a mission's own
		/// path points, backward steps run the previous mission's points in reverse, and each step
		/// ends on a mission's coordinates plus the unit offsets.
		/// </summary>
		public void CalculatePath(ref List<Vector3> path, int fromMission, int toMission, List<Vector3> tmpPath = null)
		{
            // With no passed missions the path is left as the caller passed it.
            if (LastMissionId == -1)
            {
                return;
            }

			if (tmpPath == null)
			{
				tmpPath = new List<Vector3>();
			}
			var currentMission = SelectedCampaign.Missions[fromMission];
			// The end of the recursion hands the accumulated points back through the ref
			// parameter.
			if (fromMission == toMission)
			{
				path = tmpPath;
				return;
			}
			if (fromMission < toMission)
			{
				foreach (var p in currentMission.Path.Points)
				{
					// Forward example 0→2 through 0→1→2: points of 0's path, coordinates of 1,
					// points of 1's path, coordinates of 2.
					tmpPath.Add(new Vector2(p.x + OffsetUnitX, p.y + OffsetUnitY));
				}
				var tmpMission = SelectedCampaign.Missions[currentMission.Path.Direction];
				tmpPath.Add(new Vector2(tmpMission.CoordsOnDeck.x + OffsetUnitX, tmpMission.CoordsOnDeck.y + OffsetUnitY));

				CalculatePath(ref path, currentMission.Path.Direction, toMission, tmpPath);
			}
			else
			{
				// Going back, the previous mission is the one whose path leads to fromMission; its
				// points are added in reverse so the unit walks the path backwards.
				var tmpMission = SelectedCampaign.Missions.Find(x => x.Path.Direction == fromMission);

				for (int i = tmpMission.Path.Points.Count - 1; i >= 0; i--)
				{
					tmpPath.Add(new Vector2(tmpMission.Path.Points[i].x + OffsetUnitX, tmpMission.Path.Points[i].y + OffsetUnitY));
				}
				tmpPath.Add(new Vector2(tmpMission.CoordsOnDeck.x + OffsetUnitX, tmpMission.CoordsOnDeck.y + OffsetUnitY));

				// The previous mission's index becomes the new start, moving one step closer to
				// toMission.
				fromMission = SelectedCampaign.Missions.IndexOf(tmpMission);

				CalculatePath(ref path, fromMission, toMission, tmpPath);
			}
		}

		public void ChangeDiference()
		{
			// The next difficulty comes from the player object; SetDiference only switches which
			// button is visible.
			var newDificulty = Game.I.Me.NextDificulty();
			SetDiference(newDificulty);
		}

        public void SetDiference(Dificulty dif)
        {
            // Only the button whose index equals the difficulty's integer value is active, e.g.
            // value 2 shows the third button.
            int i = 0;
            foreach (var button in ChangeDiferentButtons)
            {
                button.SetActive((i == (int) dif));
                i++;
            }
        }

        /// <summary>
        /// After confirmation, progress is reset on the emitter and locally, the map is rebuilt and
        /// the controls return to the state of a PVE event with nothing passed.
        /// </summary>
        public void ResetProgressCampaign()
        {
            WindowManager.Instance.Load(WindowManager.WindowName.Confirmation, null);
            ConfirmationWindowController.Instance.Show("confirm_restart_campaign_window_title",
                "confirm_restart_campaign_window_msg",
                () =>
                {
                    GameState.Instance.Emiter.ResetCampaignProgress(SelectedCampaignId);
                    CampaignHelper.ResetCampaign(SelectedCampaignId);
                    ResetCampaign();
                    InitMissions(SelectedCampaignId);
                    CoinsCount.text = "0";
                    OpenWarbandButton.SetActive(true);
                    ChangeDiferentButton.SetActive(true);
                    RefreshCampaignButton.SetActive(false);
                    SetDiference(Game.I.Me.CampaignDificulty);
                });
        }

		public IEnumerator Animate()
        {
            // A null dot ends the loop, so the dots after it are skipped.
            foreach (var dot in _dotsFinalList)
            {
                if (dot == null)
                {
                    break; 
                }
				// Only alpha 0 matters here; AnimateDots fades each dot back to 1.
				dot.GetComponent<Image>().color = new Color(255, 255, 255, 0);
            }

            if (_currentFlag != null)
            {
                _currentFlag.GetComponent<CanvasGroup>().alpha = 0;
            }

		    if (_currentMission != null)
            {
                _currentMission.GetComponent<CanvasGroup>().alpha = 0;
            }

		    // Waits half a second so the map fade in OnShowCampaignMap can run before the drop
		    // starts.
		    yield return new WaitForSeconds(0.5f);
            //flag
            if (_currentMission != null)
            {
                // The flag starts 250 units above its place, falls in 0.3 s, bounces 20 units up
                // and back in 0.1 s each, then the dots fade in.
                _currentFlag.transform.localPosition = new Vector3(_finalFlagPosition.x,
                    _finalFlagPosition.y + 250, _finalFlagPosition.z);
                _currentFlag.GetComponent<CanvasGroup>().DOFade(1, 0.4f);
                // Running tweens on the transform are killed before the new drop so they do not
                // fight over the position.
                _currentFlag.transform.DOKill();
                _currentFlag.transform.DOLocalMoveY(_finalFlagPosition.y, 0.3f).SetEase(Ease.InQuad).OnComplete(
                    () =>
                    {
                        // The landing sound plays when the fall ends, before the bounce.
                        _poofAudio.PlayRandom();
                        _currentFlag.transform.DOLocalMoveY(_finalFlagPosition.y + 20, 0.1f).SetEase(Ease.InOutQuad)
                            .OnComplete(
                                () =>
                                {
                                    _currentFlag.transform.DOLocalMoveY(_finalFlagPosition.y, 0.1f)
                                        .OnComplete(
                                            () => { StartCoroutine(AnimateDots()); });
                                });
                    });
            }

            //mission		
		
            if (_currentMission != null)
            {
                // The mission button gets the same drop and bounce as the flag, but with no sound
                // and no dot fade afterwards.
                _currentMission.transform.localPosition = new Vector3(_finalMissionPosition.x,
                    _finalMissionPosition.y + 250, _finalMissionPosition.z);
                _currentMission.GetComponent<CanvasGroup>().DOFade(1, 0.4f);
                _currentMission.transform.DOKill();
                _currentMission.transform.DOLocalMoveY(_finalMissionPosition.y, 0.3f).SetEase(Ease.InQuad).OnComplete(
                    () =>
                    {
                        _currentMission.transform.DOLocalMoveY(_finalMissionPosition.y + 20, 0.1f).SetEase(Ease.InOutQuad)
                            .OnComplete(
                                () =>
                                {
                                    _currentMission.transform.DOLocalMoveY(_finalMissionPosition.y, 0.1f);
                                });
                    });
            }
     }

		/// <summary>
		/// Each dot fades in over 0.2 s, each one starting 0.05 s after the previous, so the path
		/// seems to draw itself toward the flag.
		/// </summary>
		private IEnumerator AnimateDots()
        {
            foreach (var dot in _dotsFinalList)
            {
                if (dot == null)
                {
                    break; 
                }
                dot.GetComponent<Image>().DOFade(1, 0.2f);
                yield return new WaitForSeconds(0.05f);
            }
        }

        /// <summary>
        /// Calls UpdateInfo on every view registered through AddUpdateElements, in the order they
        /// were added.
        /// </summary>
        public void UpdateLocks()
        {
            foreach (var view in _views)
            {
                view.UpdateInfo();
            }
        }

        public void AddUpdateElements(IUpdateInfo helper)
        {
            _views.Add(helper);
        }
    }
}
