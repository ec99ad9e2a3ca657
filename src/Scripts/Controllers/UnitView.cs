/*
 * Drives the on-map view of one game unit: sprite-based animation, movement tweens, depth sorting,
 * health and armor bars, sound effects, dialogs and emotes. Each view stores only the unit's id
 * and re-reads the unit from the game state's dynamic map on every access. Animator clips call
 * back into OnAnimationEvent, which combines the current attack type, parry flag and facing into a
 * sprite-name prefix. PlayAnim and PlayIdle then load the main and mask sprites and hand them to
 * the masked renderer. One of the Init methods must run before most members, because they need the
 * unit id, the animator and the current hex.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Common;
using DG.Tweening;
using UnityEngine;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Data.Units;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using Assets.Logic.LogicBushido.BuffView;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Tools;
using System.Linq;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// The animator, the audio controllers and the idle caches are set up in Awake. The unit id,
    /// the current hex and the helper are set by one of the Init methods. Until an Init method has
    /// run, Data and _data return whatever the map gives for a null id.
    /// </summary>
    public class UnitView : MonoBehaviour
    {
        /// <summary>
        /// Holds the block-count label and panel. It is fetched in the Init methods, so it stays
        /// null before them, and HideDiceDiscountInfo and ShowBlockRangeInfo check for that.
        /// </summary>
        private UnitRenderHelper _helper;

        public GameObject Dialog;
        public GameObject EmotionRoot;
        public Sprite EmotionGoodSprite;
        public Sprite EmotionBadSprite;
        public GameObject ShootGO;

        public HealthBarController HealthBar;   
        public HealthBarController ArmorBar;

        /// <summary>
        /// When true, a "take" animation event picks the parry ("pry") sprites. When false, it
        /// picks the damage ("dam") sprites and shakes the camera. DoParre sets it; the damage
        /// methods clear it.
        /// </summary>
        private bool _isParry;
        private bool _isRangeAttack;
        /// <summary>
        /// Read by OnAnimationEvent to choose the sprite prefix for kick, hold and shoot events.
        /// Each Do* action method sets it before it starts its clip.
        /// </summary>
        private AttackType _attackType;
        /// <summary>
        /// Target hex of the last DoShoot or DoAbilityShoot. It is used when an "Arrow" animation
        /// event fires the projectile.
        /// </summary>
        private Hex _directionHex;
        /// <summary>
        /// Destination stored by SetHexToMove and used once by SpetialAbilityMove, which clears it
        /// afterwards.
        /// </summary>
        private Hex _currentHexToMove;

        private bool _canEmote = true;
        
        /// <summary>
        /// True while a position tween started by MoveTo, CurrentDirectionMoveTo or DoRamMove is
        /// running. While it is true, IsAllAnimationComplete reports false.
        /// </summary>
        private bool _isLocalMove;
        
        public List<Sprite> ConfirmSprites;
        public SpriteRenderer ConfirmRenderer;

        public Sprite EfxBump;
        public Sprite EfxSpark;

        public Transform ZPositionTransform;
        public Transform EmotionTransform;
        public Transform UnitMeshTransform;

        public bool DragOn = false;
        public Transform DustTransform;

        /// <summary>
        /// Set through SetParryType. While it differs from NotIdentified, the next AttackEvent
        /// plays the parry sound instead of a weapon sound and then resets it.
        /// </summary>
        private UnitWeaponType _parryType = UnitWeaponType.NotIdentified;

        private GameAudioSourceController _battleCryAudio;
        private GameAudioSourceController _swordAudio;
        private GameAudioSourceController _woodAudio;
        private GameAudioSourceController _bowAudio;
        private GameAudioSourceController _shootAudio;
        private GameAudioSourceController _deathAudio;
        private GameAudioSourceController _crashAudio;
        private GameAudioSourceController _buffAudio;
        private GameAudioSourceController _parryAudio;
        private GameAudioSourceController _moveAudio;
        private GameAudioSourceController _moveEndAudio;
        private GameAudioSourceController _poofAudio;
        private GameAudioSourceController _flyAudio;

        /// <summary>
        /// While not none, PlayIdle shows the stance sprite for the current direction instead of
        /// the idle sprite.
        /// </summary>
        private StanceViewType _stanceType = StanceViewType.none;

        /// <summary>
        /// Duration in seconds of one hex step for the linear move tweens. The drag path uses its
        /// own 0.2 s.
        /// </summary>
        public float MoveSpeed = 0.5f;

        /// <summary>
        /// Shown as text by ShowBlockRangeInfo.
        /// </summary>
        public Int32 DiceBlockCount = 1;

        public SpriteRenderer[] Modificators;

        public UnitView()
        {
            
        }

        public Hex CurrentHex
        {
            get { return _currentHex; }
        }

        /// <summary>
        /// Looks the unit up by id on every access, so it always reflects the current game state.
        /// The result can be null once the unit is no longer on the map.
        /// </summary>
        public Unit Data
        {
            get { return GameState.Instance.DynamycMap.GetUnitByUniqId(_unitUniqId); }
        }

        /// <summary>
        /// Same lookup as Data. Most internal code uses this one.
        /// </summary>
        private Unit _data
        {
            get { return GameState.Instance.DynamycMap.GetUnitByUniqId(_unitUniqId); }
        }

        public String UniqId
        {
            get { return _unitUniqId; }
        }

        public void HideHealthBar()
        {
            HealthBar.gameObject.SetActive(false);
            ArmorBar.gameObject.SetActive(false);
        }

        /// <summary>
        /// Converts the unit's world position to screen space so the notification appears over the
        /// unit. It does nothing when no notification controller exists.
        /// </summary>
        public void ShowNotification(String notification)
        {
            if (FastNotificationController.Instance == null) return;

            FastNotificationController.Instance.Show(notification,
                (Vector2) CameraController.I.GetCamera().WorldToScreenPoint(gameObject.transform.position));
        }

        public void ShowHealthBar()
        {
            HealthBar.gameObject.SetActive(true);
            ArmorBar.gameObject.SetActive(true);
        }

        public Int32 CurrentDirection
        {
            get { return _currentDirection; }
            // Directions run 0–5. Values above 2 turn on the animator's Mirror flag and 0–2 turn
            // it off, so directions 3–5 show mirrored sprites. The flag is only written when it
            // actually changes.
            private set
            {
                _currentDirection = value;
                _unityAnimator.SetInteger("Direction", value);

                if (value > 2)
                {
                    if (!_unityAnimator.GetBool("Mirror"))
                    {
                        _unityAnimator.SetBool("Mirror", true);
                    }
                }
                else
                {
                    if (_unityAnimator.GetBool("Mirror"))
                    {
                        _unityAnimator.SetBool("Mirror", false);
                    }
                }
            }
        }


        /// <summary>
        /// Each sound effect gets its own audio controller component on this object. The AddSound
        /// calls register extra clips on the same controller next to the one given to Init.
        /// </summary>
        private void Awake()
        {
            _attackType = AttackType.Melee;
            _unitTexturePath = "Texture/Units/";
            _unityAnimator = gameObject.GetComponent<Animator>();

            _battleCryAudio = gameObject.AddComponent<GameAudioSourceController>().Init("battle_cry_1", AudioType.EffectOnce);
            _battleCryAudio.AddSound("battle_cry_2");

            _swordAudio = gameObject.AddComponent<GameAudioSourceController>().Init("sword_attack_1", AudioType.EffectOnce);
            _swordAudio.AddSound("sword_attack_2");

            _bowAudio = gameObject.AddComponent<GameAudioSourceController>().Init("bow_shot_1", AudioType.EffectOnce);
            _bowAudio.AddSound("bow_shot_2");

            _parryAudio = gameObject.AddComponent<GameAudioSourceController>().Init("parry_sword_1", AudioType.EffectOnce);
            _parryAudio.AddSound("parry_sword_2");

            _shootAudio = gameObject.AddComponent<GameAudioSourceController>().Init("arquebuse_shot_1", AudioType.EffectOnce);
            _shootAudio.AddSound("arquebuse_shot_2");

            _woodAudio = gameObject.AddComponent<GameAudioSourceController>().Init("cane_attack_1", AudioType.EffectOnce);
            _woodAudio.AddSound("cane_attack_2");

            _deathAudio = gameObject.AddComponent<GameAudioSourceController>().Init("death_cry_1", AudioType.EffectOnce);
            _deathAudio.AddSound("death_cry_2");
            _deathAudio.AddSound("death_cry_3");

            _crashAudio = gameObject.AddComponent<GameAudioSourceController>().Init("dead", AudioType.EffectOnce);

            _buffAudio = gameObject.AddComponent<GameAudioSourceController>().Init("buff_1", AudioType.EffectOnce);
            _buffAudio.AddSound("buff_2");

            _flyAudio = gameObject.AddComponent<GameAudioSourceController>().Init("fall_start", AudioType.EffectOnce);
            _poofAudio = gameObject.AddComponent<GameAudioSourceController>().Init("fall_finish", AudioType.EffectOnce);

            _moveAudio = gameObject.AddComponent<GameAudioSourceController>().Init("movement_human_1", AudioType.EffectOnce);
            _moveEndAudio = gameObject.AddComponent<GameAudioSourceController>().Init("human_arrival_1", AudioType.EffectOnce);

            // The idle sprite caches are static, so every UnitView shares them. They are created
            // only once, by whichever instance wakes first.
            if (idleSprites == null)
                idleSprites = new Dictionary<String, Sprite>();

            if (idleSpritesM == null)
                idleSpritesM = new Dictionary<String, Sprite>();
        }

        /// <summary>
        /// Removes the handler added in InitHeathBar, so the event holder no longer calls into this
        /// destroyed view.
        /// </summary>
        private void OnDestroy()
        {
            GameEventHolder.Instance.OnUnitSync -= OnUnitSync;
        }

        private String _unitUniqId;
        public Boolean IsEnemy
        {
            get
            {
                // A missing unit counts as not an enemy. This keeps UpdateBase and other callers
                // from failing after the unit is gone.
                if (_data == null) return false;
                return _data.OwnerId != GameState.Instance.MyId;
            }
        }
        public Boolean IsRange { get { return _data.IsRange; } }

        /// <summary>
        /// Equal to the unit's "Agility" game stat.
        /// </summary>
        public Int32 AvaliableStepCount
        {
            get
            {
                return _data.GetGameStat("Agility");
            }
        }

        private Boolean _isMove;
        public Boolean IsMove { get {
            return _isMove;
        } 
            // The animator's IsMove bool is left alone during drag moves. It is also only written
            // when the value changes, so repeated sets do not retrigger transitions.
            set
            {
                _isMove = value;
                if (!DragOn && _unityAnimator.GetBool("IsMove") != value)
                    _unityAnimator.SetBool("IsMove", value);
            }
        }

        private Hex _currentHex;
        private String _unitTexturePath;

        public SpriteRenderer BaseA;

        public SpriteRenderer BaseSelected;

        public SpriteRenderer Shadow;

        public SpriteRenderer BaseQuality;

        private int _currentDirection;
        private Animator _unityAnimator;
        /// <summary>
        /// Shared across all instances and keyed by sprite name followed by unit code. It holds
        /// both idle and shadow sprites. Each unit code is loaded only once.
        /// </summary>
        private static Dictionary<String, Sprite> idleSprites;

        /// <summary>
        /// Picks the sprite whose name is "confirm_" followed by the type name. If none matches,
        /// the previous sprite stays. The marker then pops: it starts squashed at (0.1, 0.6), grows
        /// to 1.1 in 0.1 s, and settles back to 1.0 in another 0.1 s.
        /// </summary>
        public void Confirm(UnitConfirmType type)
        {
            foreach (var sprite in ConfirmSprites)
            {
                if (sprite.name.Equals("confirm_" + type.ToString()))
                {
                    ConfirmRenderer.sprite = sprite;
                }
            }

            ConfirmRenderer.transform.localScale = new Vector3(0.1f, 0.6f);
            ConfirmRenderer.gameObject.SetActive(true);
            ConfirmRenderer.transform.DOScale(1.1f, 0.1f).OnComplete(() =>
            {
                ConfirmRenderer.transform.DOScale(1.0f, 0.1f);
            });
        }

        public void DeselectConfirmation()
        {
            ConfirmRenderer.gameObject.SetActive(false);
        }

        private Sprite[] sprites;
        private Sprite[] spritesM;
        private Sprite[] spritesSFX;
        private static Dictionary<String, Sprite> idleSpritesM;
        private SpriteMaskedRenderer maskRenderer;
        private Boolean _parryTwoMetalWeapon;

        public SpriteRenderer SfxRenderer;
        public SpriteRenderer ParrySfxRenderer;

        public GameObject Buff;

        /// <summary>
        /// Places the unit at its hex with no entry animation. It faces direction 5 when pos.Y is
        /// zero or more, otherwise direction 2. On this first call _helper is still null, so
        /// HideDiceDiscountInfo skips the hide.
        /// </summary>
        internal void Init(Hex pos, Unit unit)
        {
            HideDiceDiscountInfo();
            _unitUniqId = unit.UniqId;
            transform.SetParent(AnimationViewController.I.ObjectsRoot);

            transform.localPosition = MapViewHelper.HexToWorld(pos);
            _helper = gameObject.GetComponent<UnitRenderHelper>();
            _currentHex = pos;

            // The unit's quality value from the current room indexes the configured color list.
            // The hex string found there is parsed into the base tint.
            BaseQuality.color = Helper.Parse(Game.I.Config.UnitQualityColors[(int)GameState.Instance.CurrentRoom.GetUnitQuality(Data.UniqId)]);

            InitHeathBar();
            UpdateBase();
            ChangeDirection(pos.Y>=0 ? 5 : 2);
            InitColors();
            UpdateZPosition();

        }

        /// <summary>
        /// Same setup as Init, but the facing is not changed. PlayIdle shows the idle sprite for
        /// whatever direction is already set, which is 0 on a fresh view.
        /// </summary>
        internal void InitReplayerUnit(Hex pos, Unit unit)
        {
            HideDiceDiscountInfo();
            _unitUniqId = unit.UniqId;
            transform.SetParent(AnimationViewController.I.ObjectsRoot);

            transform.localPosition = MapViewHelper.HexToWorld(pos);
            _helper = gameObject.GetComponent<UnitRenderHelper>();
            _currentHex = pos;

            BaseQuality.color = Helper.Parse(Game.I.Config.UnitQualityColors[(int)GameState.Instance.CurrentRoom.GetUnitQuality(Data.UniqId)]);
            
            InitHeathBar();
            UpdateBase();
            InitColors();
            PlayIdle();
            UpdateZPosition();

        }
        /// <summary>
        /// Spawns the unit 500 units above its hex and drops it down in 0.65 s with InQuad easing,
        /// then plays the "poof" clip. After that it bounces 10 units up in 0.15 s and falls back
        /// in 0.1 s. The total is about 0.9 s.
        /// </summary>
        internal void InitAndAnimate(Hex pos, Unit unit)
        {
            HideDiceDiscountInfo();
            _unitUniqId = unit.UniqId;
            transform.SetParent(AnimationViewController.I.ObjectsRoot);

            Vector3 InitPosition = MapViewHelper.HexToWorld(pos);
            transform.localPosition = new Vector3(InitPosition.x, InitPosition.y + 500, InitPosition.z);
            _helper = gameObject.GetComponent<UnitRenderHelper>();
            _currentHex = pos;

            BaseQuality.color = Helper.Parse(Game.I.Config.UnitQualityColors[(int)GameState.Instance.CurrentRoom.GetUnitQuality(Data.UniqId)]);
            
            InitHeathBar();
            UpdateBase();
            ChangeDirection(pos.Y >= 0 ? 5 : 2);
            InitColors();

            // The fall sound starts with the drop. The landing sound plays in the first
            // OnComplete, at impact.
            _flyAudio.PlayRandom();
            transform.DOLocalMove(InitPosition, 0.65f, false).SetEase(Ease.InQuad)
                    .OnUpdate(() =>
                    {
                        UpdateZPosition();
                    })
                .OnComplete(() =>
                {
                    _poofAudio.PlayRandom();
                    Play("poof");
                transform.DOLocalMove(new Vector3(InitPosition.x, InitPosition.y + 10, InitPosition.z), 0.15f, false).SetEase(Ease.OutQuad)
                        .OnUpdate(() =>
                        {
                            UpdateZPosition();
                        })
                    .OnComplete(() =>
                    {
                        transform.DOLocalMove(InitPosition, 0.1f, false).SetEase(Ease.InQuad)
                            .OnUpdate(() =>
                            {
                                UpdateZPosition();
                            })
                            .OnComplete(() =>
                            {
                                UpdateZPosition();
                            });
                    });
                });

        }

        /// <summary>
        /// Subscribes to unit sync events. OnDestroy removes the subscription.
        /// </summary>
        private void InitHeathBar()
        {
            HealthBar.Init(Data);
            ArmorBar.Init(Data);
            GameEventHolder.Instance.OnUnitSync += OnUnitSync;
        }

        private void OnUnitSync(Unit unit)
        {
        }

        public void RefreshHealthBar()
        {
            HealthBar.Refresh(Data);
            ArmorBar.Refresh(Data);
        }

        /// <summary>
        /// "Toughness" goes to the health bar and "Armor" to the armor bar. Any other stat leaves
        /// both bars alone, but the timeline, if it exists, still refreshes its current unit.
        /// </summary>
        public void ChangeGameStat(String stat, Int32 value)
        {
            if (stat.Equals("Toughness"))
                HealthBar.ChangeGameStat(stat, value);
            else if (stat.Equals("Armor"))
                ArmorBar.ChangeGameStat(stat, value);
            if (TimeLineController.Instance!=null)
                TimeLineController.Instance.UpdateCurrentUnit();
        }

        /// <summary>
        /// False while a local move tween runs. Otherwise true only when animator layer 0 is in the
        /// Idle state or one of the two move-start states. AddStance and DeleteStance use it so
        /// they do not interrupt an attack.
        /// </summary>
        public Boolean IsAllAnimationComplete()
        {
            if (_isLocalMove)
                return false;

            return IsIdleAnimation() || IsMoveAnimation();
        }

        public void SetParryType(UnitWeaponType type)
        {
            _parryType = type;
        }

        /// <summary>
        /// The flag is true only when both the attacker's and the defender's weapons are one- or
        /// two-handed metal. ParrySfx then shows the spark sprite instead of the bump sprite.
        /// </summary>
        public void SetParryTwoWeapon(UnitWeaponType attType, UnitWeaponType defType)
        {
            _parryTwoMetalWeapon = (attType == UnitWeaponType.TwoHandMetal || attType == UnitWeaponType.OneHandMetal) &&
                        (defType == UnitWeaponType.TwoHandMetal || defType == UnitWeaponType.OneHandMetal);
        }

        private bool IsMoveAnimation()
        {
            var info = _unityAnimator.GetCurrentAnimatorStateInfo(0);
            return info.IsName("UnitMoveStartLeft") || _unityAnimator.GetCurrentAnimatorStateInfo(0).IsName("UnitMoveStart");
        }
        
        /// <summary>
        /// Sets the facing, then re-applies the idle or stance sprite for it. When a Shadow
        /// renderer is present, it loads the unit's "shd" sprites once per unit code into the
        /// shared cache. It then picks the shadow whose key contains the direction, "shd" and the
        /// unit code, for example "3shd" followed by the code for direction 3.
        /// </summary>
        public void ChangeDirection(Int32 newDir)
        {

            CurrentDirection = newDir;
            PlayIdle();
            if (Shadow != null)
            {
                if (!idleSprites.Any(x => x.Key.Contains("shd" + _data.UnitCode)))
                {
                    var shadow = _unitTexturePath + _data.UnitCode +"/shd";

                    var tempSprites = Resources.LoadAll<Sprite>(shadow);

                    foreach (var sprite in tempSprites)
                    {
                        String spriteName = sprite.name + _data.UnitCode;
                        idleSprites.Add(spriteName, sprite);
                    }
                }
                Shadow.sprite = idleSprites.FirstOrDefault(x => x.Key.Contains(CurrentDirection + "shd" + _data.UnitCode)).Value;
            }

        }

        /// <summary>
        /// Enemy bases are tinted with the hex color ff7b7b and own bases stay white. The selected
        /// unit's highlight fades from opaque to clear over HilightAnimationTime and loops forever.
        /// DOKill runs first in both branches, so calling this repeatedly never stacks fade tweens.
        /// </summary>
        public void UpdateBase()
        {
            if (_data == null) return;

            BaseA.color = !IsEnemy ? Color.white : Helper.Parse("ff7b7b");

            if (GameState.Instance.CurrentRoom.SelectedUnit == _data.UniqId)
            {
                BaseSelected.enabled = true;
                BaseSelected.DOKill();
                BaseSelected.color = new Color(1,1,1,1);
                BaseSelected.DOFade(0, HilightAnimationTime).SetEase(Ease.InOutBounce).SetLoops(-1);
            }
            else
            {
                BaseSelected.DOKill();
                BaseSelected.color = new Color(1, 1, 1, 1);
                BaseSelected.enabled = false;
            }
        }

        /// <summary>
        /// True if any neighbouring cell of the current hex holds a unit that counts as an enemy of
        /// this unit.
        /// </summary>
        public Boolean HasEnemyInControlZone()
        {
            var cellData = GameState.Instance.DynamycMap.GetCell(CurrentHex);

            foreach (var c in cellData.AllNeighbours())
            {
                if (GameState.Instance.CurrentRoom.GetMap().IsUnitOnCell(c) && 
                    GameState.Instance.CurrentRoom.GetMap().GetUnitOnCell(c).IsEnemy(_data))
                {
                    return true;
                }
            }
            return false;
        }


        [Space(10)]
        public float HilightAnimationTime = 0.28f;

        /// <summary>
        /// The owner's three armor color ids map through the config to hex colors for the mask
        /// renderer's three channels. The renderer is fetched from the "Meshes" child on first use.
        /// </summary>
        private void InitColors()
        {
            if (maskRenderer == null)
               maskRenderer = gameObject.GetChildByName("Meshes").GetComponent<SpriteMaskedRenderer>();
            
            var unitColors = GameState.Instance.CurrentRoom.GetUnitColors(_data.OwnerId);

            var color = Game.I.Config.GetColor(unitColors["ArmorBody"]);
            maskRenderer.Color1 = Helper.Parse(color.HexColor);

            color = Game.I.Config.GetColor(unitColors["ArmorHead"]);
            maskRenderer.Color2 = Helper.Parse(color.HexColor);

            color = Game.I.Config.GetColor(unitColors["ArmorLegs"]);
            maskRenderer.Color3 = Helper.Parse(color.HexColor);

            maskRenderer.InitColors();
        }

        /// <summary>
        /// The first count slots are enabled and the rest are disabled, and each disabled slot's
        /// sprite asset is unloaded. Then the enabled slots get sprites from "Units/Modificators/"
        /// plus each modificator's name, in the collection's order.
        /// </summary>
        public void UpdateModificators()
        {
            var count = Data.Modificators.Count;
            int i;
            for (i = 0; i < Modificators.Length;i++)
            {
                Modificators[i].gameObject.SetActive(i<count);

                if (!Modificators[i].gameObject.activeSelf)
                    Resources.UnloadAsset(Modificators[i].sprite);
            }

            var count2 = 0;
            foreach (var modificator in Data.Modificators)
            {
                Modificators[count2].sprite = Resources.Load<Sprite>("Units/Modificators/" + modificator.Value.Name);
                count2++;
            }
        }

        internal void HideDiceDiscountInfo()
        {
            if (_helper != null)
                _helper.BlockInfo.SetActive(false);
        }

        public bool IsIdleAnimation()
        {
            return _unityAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle");
        }

        /// <summary>
        /// Depth comes from the logical hex, not the tweened position: z = -1000 - (20*Y + X) - 6.
        /// For hex (3, 2): -1000 - 43 - 6 = -1049. A larger Y gives a more negative z, and so does
        /// a larger X within a row while X stays below 20. The same vector is copied to the
        /// emotion, mesh and dust transforms.
        /// </summary>
        private void UpdateZPosition()
        {
            Vector3 tempVector = ZPositionTransform.localPosition;
            tempVector.z = -1000f - (20*_currentHex.Y + _currentHex.X) - 6f;
            ZPositionTransform.localPosition = tempVector;
            EmotionRoot.transform.localPosition = tempVector;
            UnitMeshTransform.localPosition = tempVector;
            DustTransform.localPosition = tempVector;
        }

        /// <summary>
        /// The move sound starts only if the unit is not already moving, so chained steps keep one
        /// sound playing until CompleteMove. _currentHex changes only when the tween ends, so depth
        /// keeps the starting hex's value during the step.
        /// </summary>
        public void MoveTo(Hex hex)
        {
            if (!IsMove)
                _moveAudio.Play();

            _isLocalMove = true;
            ChangeDirection(Utils.GetNewDirection(_currentHex, hex));
            PlayIdle();

            IsMove = true;

            if (!DragOn) {
            transform.
                DOLocalMove(GameMapController.HexToWorld(hex), MoveSpeed).SetEase(Ease.Linear)
                .OnUpdate(UpdateZPosition)
                .OnComplete(() => { afterMove(hex); });
            } 
            else 
            {
                // A drag move uses a shorter 0.2 s OutCubic tween and does not go through the
                // linear MoveSpeed path.
                moveByDrag(hex);
           }
        }

        private void moveByDrag(Hex hex)
        {
            
                transform.
                    DOLocalMove(MapViewHelper.HexToWorld(hex), 0.2f).SetEase(Ease.OutCubic)
                    .OnUpdate(() =>
                    {
                        UpdateZPosition();
                    })
                    .OnComplete(() => { afterMove(hex); });
           
        }

        /// <summary>
        /// Shared end of the tweened moves. It refreshes map tokens, commits the new hex, clears
        /// the local-move flag and recomputes depth for the final hex.
        /// </summary>
        private void afterMove(Hex hex)
        {
            MapViewController.I.CheckMapTokens();
            
            _currentHex = hex;
            
            _isLocalMove = false;
            UpdateZPosition();
        }

        /// <summary>
        /// Jumps straight to the hex without a tween. It does the same bookkeeping as afterMove.
        /// </summary>
        public void MoveImmediately(Hex hex)
        {
            transform.localPosition = GameMapController.HexToWorld(hex);
            MapViewController.I.CheckMapTokens();
            _currentHex = hex;

            _isLocalMove = false;
            UpdateZPosition();
        }

        /// <summary>
        /// Moves one hex without changing the facing or playing the move sound. This suits steps
        /// where the unit keeps its current direction.
        /// </summary>
        public void CurrentDirectionMoveTo(Hex hex)
        {
            _isLocalMove = true;
            
            PlayIdle();

            IsMove = true;

            transform.DOLocalMove(GameMapController.HexToWorld(hex), MoveSpeed).SetEase(Ease.Linear)
                .OnUpdate(UpdateZPosition)
                .OnComplete(() =>
                {
                    _currentHex = hex;
                    _isLocalMove = false;
                    UpdateZPosition();
                });
        }

        /// <summary>
        /// Ends a move sequence. It swaps the looping move sound for the arrival sound, clears the
        /// move and drag flags, and queues an UpdateAvailableMove animation on the view updater.
        /// </summary>
        public void CompleteMove()
        {
            _moveAudio.Stop();
            _moveEndAudio.Play();
            IsMove = false;
            DragOn = false;

            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove, null, null, null, null);
        }

        private void Play(string name)
        {
            _unityAnimator.Play(name);
        }

        
        /// <summary>
        /// Faces the target and plays "shoot_" followed by the direction. The "shoot" animation
        /// event later maps the Range type to the "sht" sprites.
        /// </summary>
        public void DoShoot(Hex hex)
        {
            _attackType = AttackType.Range;
            _directionHex = hex;
            ChangeDirection(Utils.GetNewDirection(_currentHex, hex));
            Play("shoot_" + CurrentDirection); }
        public void DoAbilityShoot(Hex hex, AttackType type)
        {
            _attackType = type;
            _directionHex = hex;
            ChangeDirection(Utils.GetNewDirection(_currentHex, hex));
            Play("shoot_" + CurrentDirection);
        }
        
        /// <summary>
        /// Sets the parry flag, so the "take" event that follows picks the "pry" sprites and the
        /// parry effect instead of damage.
        /// </summary>
        public void DoParre(Hex hex)
        {
            ChangeDirection(Utils.GetNewDirection(_currentHex, hex));
            _isParry = true;
            Play("take_" + CurrentDirection);
        }

        /// <summary>
        /// Plays "kick_0" followed by the direction, for example "kick_04" for direction 4. Its
        /// "kick" events use the "atk" prefix because the type is Melee.
        /// </summary>
        public void DoAttack(Hex hex)
        {
            _attackType = AttackType.Melee;
            ChangeDirection(Utils.GetNewDirection(_currentHex, hex));
            Play("kick_0" + CurrentDirection);
        }

        public void DoAttack(int direction)
        {
            _attackType = AttackType.Melee;
            ChangeDirection(direction);
            Play("kick_0" + CurrentDirection);
        }

        public void DoAbilityKick(Hex hex, AttackType type)
        {
            _attackType = type;
            ChangeDirection(Utils.GetNewDirection(_currentHex, hex));
            Play("kick_0" + CurrentDirection);
        }

        /// <summary>
        /// Plays the in-place special clip without turning. The given type decides which prefix the
        /// later animation events use.
        /// </summary>
        public void DoAb(AttackType type)
        {
            _attackType = type;
            Play("special_on_place");
        }

        public void SetHexToMove(Hex hex)
        {
            _currentHexToMove = hex;
        }

        public void DoRays()
        {
            _attackType = AttackType.Hail;
            _buffAudio.PlayRandom();
            Play("hail");
        }

        /// <summary>
        /// Clears all buff visuals first. Setting the Death type makes the later "hold" event
        /// choose the "dth" sprites.
        /// </summary>
        public void DoDie()
        {
            UnitBuffViewHelper unitBuffViewHelper = gameObject.GetComponent<UnitBuffViewHelper>();
            unitBuffViewHelper.DeleteAll();

            _attackType = AttackType.Death;

            _deathAudio.PlayRandom();
            _crashAudio.PlayRandom();
            Play("death2");
        }

        public void DoStartRam()
        {
            PlayAnim("abx00");
        }

        /// <summary>
        /// Faces the target and shows the "abx01" frame. Because PlayAnim sees "abx01", this also
        /// triggers the attack effect sprite. The tween then commits the new hex when it finishes.
        /// </summary>
        public void DoRamMove(Hex hex)
        {
            _isLocalMove = true;
            ChangeDirection(Utils.GetNewDirection(_currentHex, hex));
            PlayAnim("abx01");
            
            transform.DOLocalMove(GameMapController.HexToWorld(hex), MoveSpeed).SetEase(Ease.Linear)
                .OnUpdate(UpdateZPosition)
                .OnComplete(() =>
                {
                    _currentHex = hex;
                    _isLocalMove = false;
                    UpdateZPosition();
                });
        }

        /// <summary>
        /// Does nothing unless SetHexToMove provided a destination. On completion it copies the
        /// coordinates into a new Hex and clears the pending target, so one stored hex moves the
        /// unit only once.
        /// </summary>
        public void SpetialAbilityMove()
        {
            if (_currentHexToMove == null)
            {
                return;
            }
            transform.DOLocalMove(GameMapController.HexToWorld(_currentHexToMove), MoveSpeed).SetEase(Ease.Linear)
                .OnUpdate(UpdateZPosition)
                .OnComplete(() =>
                {
                    _currentHex = new Hex(_currentHexToMove.X, _currentHexToMove.Y);
                    _currentHexToMove = null;
                    UpdateZPosition();
                });
        }

        public void DoChangeDirection(Hex hex)
        {
            ChangeDirection(Utils.GetNewDirection(_currentHex, hex));
        }
        
        internal void DoDamage(Hex hex)
        {
            ChangeDirection(Utils.GetNewDirection(_currentHex, hex));
            _isParry = false;
            Play("take_" + CurrentDirection);
        }

        internal void DoDamageNoChangeDirection()
        {
            _isParry = false;
            Play("take_" + CurrentDirection);
        }

        internal void DoShotDamage(Hex hex)
        {
            DoShotDamage();
        }

        /// <summary>
        /// Plays the shot-hit clip at once. The camera shake waits 0.45 s and then runs with
        /// DOTween's duration 0.5, strength 40, vibrato 90 and randomness 90.
        /// </summary>
        internal void DoShotDamage()
        {
            _isParry = false;
            Play("UnitShotDamageAnimation");

            Waiter.Instance.Wait(0.45f, () =>
            {

                CameraController.I.GetCamera().DOShakePosition(0.5f, 40, 90, 90);
            });
        }

        internal void DoInstantDamage()
        {
            _isParry = false;
            Play("UnitShotDamageAnimation");
        }

        /// <summary>
        /// Bounces the unit three times with shrinking heights of 100, 40 and 10 units. Each bounce
        /// goes up with OutQuad and down with InQuad, taking 0.3, 0.2 and 0.1 s each way, about 1.2
        /// s in total. The starting y is captured first, so each bounce lands at the original
        /// height.
        /// </summary>
        internal void JumpInetia()
        {
            Vector3 startPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);

            transform.DOLocalMoveY(startPosition.y + 100, 0.3f, false).SetEase(Ease.OutQuad)
                .OnComplete(() =>
                {
                    transform.DOLocalMoveY(startPosition.y, 0.3f, false).SetEase(Ease.InQuad)
                        .OnComplete(() =>
                        {
                            transform.DOLocalMoveY(startPosition.y + 40, 0.2f, false).SetEase(Ease.OutQuad)
                                .OnComplete(() =>
                                {
                                    transform.DOLocalMoveY(startPosition.y, 0.2f, false).SetEase(Ease.InQuad)
                                        .OnComplete(() =>
                                        {
                                            transform.DOLocalMoveY(startPosition.y + 10, 0.1f, false).SetEase(Ease.OutQuad)
                                                .OnComplete(() => { transform.DOLocalMoveY(startPosition.y, 0.1f, false).SetEase(Ease.InQuad); });
                                        });
                                });
                        });
                });
        }

        public int GetGameStat(String stat)
        {
            return Data.GetGameStat(stat);
        }

        /// <summary>
        /// With a stance active, it shows the stance frame, named by the direction followed by the
        /// stance name. Otherwise it loads the unit's idle and idle-mask sprite sheets into the
        /// shared caches the first time that unit code is seen. It then looks up the current
        /// direction's keys, for example "2idl00" and "2idl00m" plus the unit code for direction 2.
        /// </summary>
        public void PlayIdle()
        {
            if (_stanceType != StanceViewType.none)
            {
                PlayAnim(String.Format("{0}{1}", CurrentDirection, _stanceType));
                return;
            }

            String name = string.Empty;
            String nameM = string.Empty;
            var spritePath = _unitTexturePath + _data.UnitCode + "/idle";
            if (!idleSprites.Any(x => x.Key.Contains("idl00" + _data.UnitCode)))
            {

                var tempSprites = Resources.LoadAll<Sprite>(spritePath);
                var tempSpritesM = Resources.LoadAll<Sprite>(spritePath + "m");

                foreach (var sprite in tempSprites)
                {
                    name = sprite.name + _data.UnitCode;
                    idleSprites.Add(name, sprite);
                }

                foreach (var sprite in tempSpritesM)
                {
                    nameM = sprite.name + _data.UnitCode;
                    idleSpritesM.Add(nameM, sprite);
                }
            }

            var idleSprite = idleSprites[CurrentDirection + "idl00" + _data.UnitCode];
            var idleSpriteM = idleSpritesM[CurrentDirection + "idl00m" + _data.UnitCode];


            if (idleSprite == null || idleSpriteM == null)
                Debug.Log("Sprite = null - " + CurrentDirection + "idl00" + _data.UnitCode);
            else
                SetSprite(idleSprite, idleSpriteM);
        }


        /// <summary>
        /// Animation events become sprite names. The event's last character is appended to a type
        /// prefix with "0" in between. For example, a "kick3" event during a Melee attack becomes
        /// "atk03", and a "take2" event on a parry becomes "pry02". "idle" events re-apply the idle
        /// sprite and stop there.
        /// </summary>
        public void OnAnimationEvent(String name)
        {
            String prefix = string.Empty;

            if (name.Contains("kick"))
            {

                switch (_attackType)
                {
                    case AttackType.Melee:
                        prefix = "atk";
                        break;
                    case AttackType.Abx:
                        prefix = "abx";
                        break;
                    case AttackType.Aby:
                        prefix = "aby";
                        break;
                    case AttackType.Abz:
                        prefix = "abz";
                        break;
                    default:
                        prefix = "atk";
                        break;
                }
            }

            else if (name.Contains("take"))
            {
                if (!_isParry)
                {
                    CameraController.I.GetCamera().DOShakePosition(0.5f, 40, 90, 90);
                    prefix = "dam";
                }
                else
                    prefix = "pry";
            }
            else if (name.Contains("idle"))
            {
                PlayIdle();
                return;
            }
            else if (name.Contains("hold"))
            {
                // "hold" events only have prefixes for Death and Hail. Any other attack type
                // leaves the prefix empty.
                switch (_attackType)
                {
                    case AttackType.Death:
                        prefix = "dth";
                        break;
                    case AttackType.Hail:
                        prefix = "hal";
                        break;
                }
            }
            else if (name.Contains("shoot"))
            {
                switch (_attackType)
                {
                    case AttackType.Range:
                        prefix = "sht";
                        break;
                    case AttackType.ShootAbx:
                        prefix = "abx";
                        break;
                    case AttackType.ShootAby:
                        prefix = "aby";
                        break;
                    case AttackType.ShootAbz:
                        prefix = "abz";
                        break;
                    default:
                        prefix = "sht";
                        break;
                }
            }
            else if (name.Equals("Arrow"))
            {
                // For unit codes containing "5", the Arrow event starts the projectile from the
                // current hex toward _directionHex and returns. Codes containing "6" play the
                // smoke effect and then continue to the shared suffix step with an empty prefix.
                if (Data.UnitCode.Contains("5"))
                {
                    MapViewController.I.Shoot(_currentHex, _directionHex, true);
                    return;
                }
                if (Data.UnitCode.Contains("6"))
                {
                    PlaySmoke();
                }
            }

            // Takes only the final character of the event name, so frame suffixes are limited to
            // one character.
            prefix = prefix + "0" + name[name.Length - 1];
            PlayAnim(prefix);
        }

        public void BattleCryEvent()
        {
            _battleCryAudio.PlayRandom();
        }
        /// <summary>
        /// Picks the sound in this order: a pending parry plays the parry sound once and clears it.
        /// Otherwise the configured unit name decides: names containing "3" play the wood sound,
        /// all others the sword sound.
        /// </summary>
        public void AttackEvent()
        {
            if (_parryType != UnitWeaponType.NotIdentified)
            {
                _parryAudio.PlayRandom();
                _parryType = UnitWeaponType.NotIdentified;
            }
            else if (Game.I.Config.Units[Data.UnitCode].Name.Contains("3"))
            {
                _woodAudio.PlayRandom();
            }
            else
            {
                _swordAudio.PlayRandom();
            }
        }

        public void ShootEvent()
        {
            if (Game.I.Config.Units[Data.UnitCode].Name.Contains("6"))
                _shootAudio.PlayRandom();
            else
                _bowAudio.PlayRandom();
        }

        /// <summary>
        /// For directions 3–5 the smoke object is flipped vertically, matching the mirrored
        /// sprites. Its position and rotation come from the per-direction tables below.
        /// </summary>
        private void PlaySmoke()
        {
            if (CurrentDirection > 2)
            {
                ShootGO.transform.localScale = new Vector3(1, -1);
                
            }
            else
            {
                ShootGO.transform.localScale = new Vector3(1, 1); 
            }
            ShootGO.transform.localPosition = GetShootPosition();
            ShootGO.transform.localRotation = GetShootRotation();

            gameObject.GetChildByName("Animator").GetComponent<Animator>().Play("ShootSmoke");
        }

        /// <summary>
        /// Sprites are loaded from the folder named after the current direction. The main sprite is
        /// the first whose name contains the request and does not end in "m". The mask is the first
        /// whose name contains the request plus "m". When either is missing, only a log line is
        /// written and the current sprite stays.
        /// </summary>
        private void PlayAnim(String name)
        {
            var spritePath = _unitTexturePath + Data.UnitCode + "/" + CurrentDirection;
            if (sprites == null || sprites.Any())
            {
                sprites = Resources.LoadAll<Sprite>(spritePath);
                spritesM = Resources.LoadAll<Sprite>(spritePath + "m");
            }

            var anim = sprites.FirstOrDefault(x => x.name.Contains(name) && !x.name.EndsWith("m"));
            var animM = spritesM.FirstOrDefault(x => x.name.Contains(name + "m"));


            if (anim == null || animM == null)
                Debug.Log("Sprite = null - " + name);
            else
            {
                // On "atk01", "abx01" or "aby01", the first four characters, for example "atk0",
                // select the matching effect sprite.
                if (name.Contains("atk01") || name.Contains("abx01")|| name.Contains("aby01"))
                {
                    var nameSFX = name.Substring(0, 4);
                    AttackSfx(nameSFX);
                }
                if (name.Contains("pry"))
                {
                    ParrySfx();
                }
                SetSprite(anim, animM);
            }
        }

        /// <summary>
        /// The effect is pushed to z -6, made opaque and faded out over 0.6 s, then hidden.
        /// DOKill(true) completes any fade still running before the new one starts.
        /// </summary>
        private void ParrySfx()
        {
            ParrySfxRenderer.transform.localPosition = new Vector3(ParrySfxRenderer.transform.localPosition.x, ParrySfxRenderer.transform.localPosition.y, -6);
            ParrySfxRenderer.gameObject.SetActive(true);

            if (!_parryTwoMetalWeapon)
                ParrySfxRenderer.sprite = EfxBump;
            else
                ParrySfxRenderer.sprite = EfxSpark;

            ParrySfxRenderer.DOFade(1, 0);

            ParrySfxRenderer.DOKill(true);
            ParrySfxRenderer.DOFade(0, 0.6f).OnComplete(() =>
            {
                ParrySfxRenderer.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Looks first for a sprite named with the direction, the four-character name and "0s", for
        /// example "2atk00s". If none exists it falls back to the "1s" variant, then fades that
        /// sprite out over 1.5 s.
        /// </summary>
        private void AttackSfx(string name)
        {

            var spritePath = _unitTexturePath + Data.UnitCode + "/efx";
            if (spritesSFX == null || spritesSFX.Any())
                spritesSFX = Resources.LoadAll<Sprite>(spritePath);

            var anim = spritesSFX.FirstOrDefault(x => x.name.Contains(CurrentDirection + name + "0s"));
            if (anim == null) anim = spritesSFX.FirstOrDefault(x => x.name.Contains(CurrentDirection + name + "1s"));
            


            SfxRenderer.gameObject.SetActive(true);

            SfxRenderer.sprite = anim;

            SfxRenderer.DOFade(1, 0);

            SfxRenderer.DOKill(true);
            SfxRenderer.DOFade(0, 1.5f).OnComplete(() =>
            {
                SfxRenderer.gameObject.SetActive(false);
            });
        }

        private void SetSprite(Sprite main, Sprite mask)
        {
            if (maskRenderer == null)
                maskRenderer = gameObject.GetChildByName("Meshes").GetComponent<SpriteMaskedRenderer>();
            
            maskRenderer.SetNewSprite(main, mask);
        }

        public void ShowBlockRangeInfo()
        {
            if (_helper == null)
                return;

            _helper.BlockCountText.text = DiceBlockCount.ToString();
            _helper.BlockInfo.SetActive(true);
        }

        internal void DoHail()
        {
            _attackType = AttackType.Hail;
            Play("hold");
        }

        /// <summary>
        /// Cancels any pending show or hide coroutine first. For directions 0–2 the bubble sits to
        /// the right at x 180 with its image unflipped. For directions 3–5 it sits at x -180 with
        /// the image flipped horizontally. The text appears after a fixed 0.5 s delay.
        /// </summary>
        internal void DoShowDialog(String text, float duration)
        {
            StopAllCoroutines();
            if (CurrentDirection < 3)
            {
                Dialog.transform.localPosition = new Vector3(180, 112, -1300);
                Dialog.GetChildByName("Image").transform.localScale = new Vector3(1, 1);
            }
            else
            {
                Dialog.transform.localPosition = new Vector3(-180, 112, -1300);
                Dialog.GetChildByName("Image").transform.localScale = new Vector3(-1, 1);
            }

            _isDialogShow = true;
            StartCoroutine(DoShowDialog(0.5f, text));
        }

        /// <summary>
        /// Returns without any change when the index is past the end of the emotion's dialog list.
        /// The background sprite follows the emotion's Negative flag. The clip depends on whether
        /// the facing is 0–2 or 3–5.
        /// </summary>
        internal void Emote(Emotion emotion, int emotionDialogIndex)
        {
            if (emotion.Dialogs.Count<=emotionDialogIndex) return;
            EmotionRoot.GetChildByName("EmotionText").GetComponent<Text>().text = emotion.Dialogs[emotionDialogIndex].GetLocalizationString();
            EmotionRoot.GetChildByName("Back").GetComponent<Image>().sprite = !emotion.Negative ? EmotionGoodSprite : EmotionBadSprite;
            
            if (_currentDirection == 0 || _currentDirection == 1 || _currentDirection == 2)
            {
                if (emotion.Negative)
                {
                    Play("emote_good");
                }
                else
                {
                    Play("emote_good_right");
                }
            }
            else
            {
                if (emotion.Negative)
                {
                    Play("emote_left");
                }
                else
                {
                    Play("emote_good_left");
                }
            }
        }

        /// <summary>
        /// After the delay the bubble appears with its text and drifts 20 units up over 1 s.
        /// DOKill(true) first completes any earlier drift.
        /// </summary>
        private IEnumerator DoShowDialog(float duration, String text)
        {
            yield return new WaitForSeconds(duration);
            Dialog.SetActive(true);
            Dialog.transform.DOKill(true);
            Dialog.transform.DOLocalMoveY(Dialog.transform.localPosition.y + 20, 1f, false);
            var textUI = Dialog.GetChildByName("Text").GetComponent<Text>();
            textUI.text = text;
            
            StopAllCoroutines();
        }

        private IEnumerator DoHideDialog(float duration)
        {
            yield return new WaitForSeconds(duration);
            HideDialog();
            StopAllCoroutines();
        }

        /// <summary>
        /// Clears the text and moves the bubble back down 20 units at once, which undoes the upward
        /// drift from showing it.
        /// </summary>
        public void HideDialog()
        {
            Text textUI = Dialog.GetChildByName("Text").GetComponent<Text>();
            textUI.text = string.Empty;
            Dialog.SetActive(false);
            Dialog.transform.DOKill(true);
            Dialog.transform.DOLocalMoveY(Dialog.transform.localPosition.y - 20, 0, false);
            _isDialogShow = false;
        }

        private Boolean _isDialogShow;
        

        /// <summary>
        /// While a dialog is shown, any left mouse click hides it on the next coroutine step.
        /// </summary>
        private void Update()
        {
            if (_isDialogShow && Input.GetMouseButtonDown(0))
                StartCoroutine(DoHideDialog(0));
        }

        public bool IsDialogShow()
        {
            return _isDialogShow;
        }

        /// <summary>
        /// Local offset of the muzzle smoke for each of the six directions. Any direction outside
        /// 0–5 gets the zero vector.
        /// </summary>
        public Vector3 GetShootPosition()
        {
            switch (CurrentDirection) {
                case 0:
                    return new Vector3(-37,109,0);
                case 1:
                    return new Vector3(-16, 148, 0);
                case 2:
                    return new Vector3(-37, 170, 0);
                case 3:
                    return new Vector3(-1, 194, 0);
                case 4:
                    return new Vector3(20, 170, 0);
                case 5:
                    return new Vector3(74, 134, 0);
            }
            return default(Vector3);
        }

        /// <summary>
        /// Per-direction rotation of the smoke object, given as raw quaternion components.
        /// Directions outside 0–5 get identity.
        /// </summary>
        public Quaternion GetShootRotation()
        {
            switch (CurrentDirection)
            {
                case 0:
                    return new Quaternion(0,0,-0.1f,1);
                case 1:
                    return new Quaternion(0, 0, -0.5f, 0.9f);
                case 2:
                    return new Quaternion(0, 0, -0.7f, 0.7f);
                case 3:
                    return new Quaternion(0, 0, -0.6f, 0.8f);
                case 4:
                    return new Quaternion(0, 0, -0.9f, 0.5f);
                case 5:
                    return new Quaternion(0, 0, -1f, 0.1f);
            }
            return Quaternion.identity;
        }

        /// <summary>
        /// The new stance is shown at once only if the unit is idle or starting a move. Otherwise
        /// it appears the next time PlayIdle runs.
        /// </summary>
        public void AddStance(StanceViewType stanceType)
        {
            _stanceType = stanceType;

            if (IsAllAnimationComplete())
                PlayIdle();
        }

        /// <summary>
        /// Clears whatever stance is active. The stanceType argument does not affect the result.
        /// </summary>
        public void DeleteStance(StanceViewType stanceType)
        {
            _stanceType = StanceViewType.none;

            if (IsAllAnimationComplete())
                PlayIdle();
        }
    }
}
