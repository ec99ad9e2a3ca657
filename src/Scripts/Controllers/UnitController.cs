/*
 * Drives the on-map view of one unit: it holds the unit's Data, places it on a hex, and turns game
 * actions into Animator parameters and mesh animations. Actions such as attack, damage, parry,
 * reload, shoot and war cry each turn the unit toward a hex with ChangeDirection, then call
 * PlayAnim with a name made from the direction and the action. PlayAnim loads that animation
 * prefab from Resources, tints it with the warband's paints, and replaces the previous mesh. Awake
 * must run before any direction or move change, because those setters write to the Animator it
 * fetches. Data must be assigned before Init.
 */
using System;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Animation = UnityEngine.Animation;

namespace Assets.Scripts.Controllers
{
    public class UnitController : MonoBehaviour
    {
        /// <summary>
        /// Game-side unit state; Init, damage math and animation paths all read from it, so it must
        /// be set first.
        /// </summary>
        public Unit Data;

        public Animation KickAnimations;

        [Header("Components")]
        public RawImage RawImagePrefab;
        public Transform MeshesRoot;
        public SpriteRenderer BaseA;
        public SpriteRenderer BaseSelected;
        public SpriteRenderer Shadow;
        public GameObject Buff;

        private SiblingHelper _siblingHelper;

        public SpriteRenderer[] Modificators;

        /// <summary>
        /// Copied from Data.IsRange in Init; DoDamage reads the attacker's copy to decide whether a
        /// fire shot bypasses armor.
        /// </summary>
        public bool IsRange;

        private UnitRenderHelper _helper;

        public bool IsEnemy;

        private GameObject _meshAnim;
        private MeshAnim2 _meshAnimator;
        private Animator _unityAnimator;

        public WarbandData Warband;

        /// <summary>
        /// Set together with _attackerUnit and _damage by DoContrAttack; OnDestroy clears the
        /// attacker reference.
        /// </summary>
        private bool _doContrAttack;
        private UnitController _attackerUnit;
        private int _damage;

        private bool _isMove;
        private int _currentDirection;
        public string CurrenAnimationName;

        public float MoveSpeed = 0.1f;
        private PathTrack _path = new PathTrack();
        private Hex _currentHex = new Hex(0, 0);

        /// <summary>
        /// Set to the attacker on every DoDamage, and cleared in Init and OnDestroy.
        /// </summary>
        private UnitController _myKiller;

        /// <summary>
        /// Reset to the Agility stat in Init and set to 0 by attack, reload and shoot actions;
        /// TryAttack and TryShootAttack return at once when it is 0 or less.
        /// </summary>
        public int AvaliableStepCount = 0;

        private bool _isAlreadyKilled;

        [Header("Animation Speed")]
        public float IdleAnimationDelay = 0.1f;
        public float AttackAnimationDelay = 0.05f;
        public float TakeDamageAnimationDelay = 0.05f;
        public float ParreAnimationDelay = 0.05f;
        public float DieAnimationDelay = 0.05f;
        public float WarCryAnimationDelay = 0.05f;
        public float AbilityAnimationDelay = 0.05f;
        public float ReloadAnimationDelay = 0.05f;

        [Space(10f)]
        public float HilightAnimationTime = 0.28f;
        public Hex CurrentHex
        {
            get { return _currentHex; }
            set
            {
                _currentHex = value;
                var newPos = transform.localPosition;

                // Depth follows the hex in row-major order, so for X in 0..19 each hex gets its
                // own z. For example, hex (3,2) gives -1000 - (40 + 3) = -1043.
                newPos.z = -1000 - (20 * _currentHex.Y + _currentHex.X);
                transform.localPosition = newPos;
            }
        }

        public bool IsMove
        {
            get { return _isMove; }
            set
            {
                _isMove = value;
                // The Animator is written only when the value changes.
                if (_unityAnimator.GetBool("IsMove") != value)
                    _unityAnimator.SetBool("IsMove", value);
            }
        }

        public int CurrentDirection
        {
            get { return _currentDirection; }
            private set
            {
                _currentDirection = value;
                _unityAnimator.SetInteger("Direction", value);
                // Directions 3 and up use the mirrored clips and 0..2 the plain ones, so direction
                // 5 sets Mirror true. The Mirror flag is rewritten only when it differs.
                if (value > 2)
                {
                    if (!_unityAnimator.GetBool("Mirror"))
                        _unityAnimator.SetBool("Mirror", true);
                }
                else
                    if (_unityAnimator.GetBool("Mirror"))
                        _unityAnimator.SetBool("Mirror", false);
            }
        }

        private void Awake()
        {
            _unityAnimator = gameObject.GetComponent<Animator>();
        }

        public void TryMove(Hex to)
        {
            if (to.X == CurrentHex.X && to.Y == CurrentHex.Y) return;
            
            // Agility serves both as the search limit and as the step budget below.
            _path = GameMapController.I.FindPath(CurrentHex, to, Data.GetGameStat("Agility"));

            // Count - 1 is compared with Agility, so a track of 4 entries passes with Agility 3.
            // An empty track or a longer one leaves the shown path as it is.
            if (_path.Track.Count <= 0 || _path.Track.Count - 1 > Data.GetGameStat("Agility")) return;

            GameMapController.I.HidePath();
        }

        public void MoveTo(PathTrack path)
        {
        }

        public void TryAttack(string unitId)
        {
            // A unit whose steps are used up cannot start an attack; the target must also exist in
            // the map's unit list and be an enemy.
            if (AvaliableStepCount <= 0) return;

            var enemyUnit = GameMapController.I.Units.FirstOrDefault(x => x.Data.UniqId == unitId);

            if (enemyUnit == null || !enemyUnit.IsEnemy) return;
        }

        internal void Init(Hex pos, WarbandData warband)
        {
            HideDiceDiscountInfo();
            // Ownership decides both enemy status and the base tint chosen in UpdateBase.
            IsEnemy = Data.OwnerId != GameState.Instance.MyId;
            Warband = warband;

            transform.SetParent(GameMapController.I.ObjectsRoot);
            // X and Y come from the map conversion; the CurrentHex setter below then replaces z
            // with the depth-sort value.
            transform.localPosition = GameMapController.HexToWorld(pos, 0);

            _helper = gameObject.GetComponent<UnitRenderHelper>();
            
            IsRange = Data.IsRange;

            CurrentHex = pos;
            AvaliableStepCount = Data.GetGameStat("Agility");

            UpdateBase();
            
            _myKiller = null;
            
            // Units with Y of 0 or more face direction 5 (mirrored); the rest face 2. The first
            // clip is then, for example, "5Idle".
            ChangeDirection(pos.Y >= 0 ? 5 : 2);
            PlayAnim(CurrentDirection + "Idle");
        }

        public void UpdateBase()
        {
            BaseA.color = IsEnemy ? Color.red : Color.white;

            // Selection is matched by UniqId rather than by object reference.
            if (GameMapController.I.SelectedUnit != null && GameMapController.I.SelectedUnit.Data.UniqId == Data.UniqId)
            {
                BaseSelected.enabled = true;
                // Earlier tweens are killed before a new one starts, so looping fades do not
                // stack; resetting alpha to 1 gives each fade a fixed start.
                BaseSelected.DOKill();
                BaseSelected.color = new Color(1, 1, 1, 1);
                // A loop count of -1 repeats the fade until DOKill is called.
                BaseSelected.DOFade(0, HilightAnimationTime).SetEase(Ease.InOutBounce).SetLoops(-1);
            }
            else
            {
                BaseSelected.DOKill();
                BaseSelected.color = new Color(1, 1, 1, 1);
                BaseSelected.enabled = false;
            }
        }

        public void ChangeDirection(int newDir)
        {
            CurrentDirection = newDir;
            if (Shadow != null)
                Shadow.sprite =
                    Resources.Load<Sprite>(GameMapController.I.UnitShadowsPath + Data.UnitCode + "/s" + CurrentDirection +
                                           "0000");
        }


        #region Do Actions

        public void OnDestroy()
        {
            _myKiller = null;
            _attackerUnit = null;

            // Destroys the current mesh instance so it does not outlive the unit.
            ClearMeshes();
        }

        #region Attack
        public void DoAttack(Hex hex)
        {
            ChangeDirection(Utils.GetNewDirection(CurrentHex, hex));
            // The Animator state and the mesh animation both play; attacking then uses up all
            // remaining steps.
            _unityAnimator.Play("kick_0" + CurrentDirection);
            PlayAnim(CurrentDirection + "Attack");
            AvaliableStepCount = 0;
        }

        /// <summary>
        /// Splits incoming damage into the part armor absorbs (Item1) and the overflow past armor
        /// as a negative number (Item2). With Armor 3, damage 5 gives (3, -2) and damage 2 gives
        /// (2, 0). The sign of the input is dropped first.
        /// </summary>
        public Pair<int, int> CalcDamage(int damage)
        {
            var result = new Pair<int, int>(0, 0);

            damage = Math.Abs(damage);

            var unitDamage = Data.GetGameStat("Armor");
            var hp = unitDamage - damage;

            if (hp >= 0)
            {
                result.Item1 = damage;
            }
            else
            {
                result.Item1 = unitDamage;
                result.Item2 = hp;
            }

            return result;
        }

        /// <summary>
        /// Applies the same split as CalcDamage but also plays the hit and records the attacker. A
        /// shot from a ranged attacker whose data has IsFireShoot skips armor: damage 4 gives (0,
        /// -4). attackerUnit is only dereferenced when isShoot is true, so it must be non-null in
        /// that case.
        /// </summary>
        internal Pair<int, int> DoDamage(Hex hex, UnitController attackerUnit, int damage, bool isShoot)
        {
            var result = new Pair<int, int>(0, 0);
            _myKiller = attackerUnit;
            damage = Math.Abs(damage);
            ChangeDirection(Utils.GetNewDirection(CurrentHex, hex));
            _unityAnimator.Play("take_" + CurrentDirection);
            PlayAnim(CurrentDirection + "TakeDamage");
            var unitDamage = Data.GetGameStat("Armor");
            var hp = isShoot && attackerUnit.IsRange && attackerUnit.Data.IsFireShoot
                ? -1* damage
                : unitDamage - damage;

            if (hp >= 0)
            {
                result.Item1 = damage;
            }
            else
            {
                result.Item1 = isShoot && attackerUnit.IsRange && attackerUnit.Data.IsFireShoot
                    ? 0
                    : unitDamage;

                result.Item2 = hp;
            }

            return result;
        }

        internal void DoParre(Hex hex)
        {
            ChangeDirection(Utils.GetNewDirection(CurrentHex, hex));
            _unityAnimator.Play("take_" + CurrentDirection);
            PlayAnim(CurrentDirection + "Parre");
        }

        internal void DoContrAttack(Hex hex, UnitController attackerUnit, int damage)
        {
            // Stores the attacker and damage, then plays only the parry clip.
            _doContrAttack = true;

            ChangeDirection(Utils.GetNewDirection(CurrentHex, hex));

            _attackerUnit = attackerUnit;
            _damage = damage;
            PlayAnim(CurrentDirection + "Parre");
        }
        #endregion

        internal void DoReload()
        {
            PlayAnim(CurrentDirection + "Reload");
            AvaliableStepCount = 0;
        }

        #endregion

        #region Animation

        public void PlayAnim(string anim)
        {
            if (_meshAnimator != null)
            {
                // A running animation is not cut off. The old animator is detached, its finish
                // callback is changed to replay this call, and it is stopped. The new clip
                // therefore starts from that callback, once _meshAnimator is null.
                var old = _meshAnimator;
                _meshAnimator = null;
                old.OnAnimFinishedEvent = () =>
                {
                    PlayAnim(anim);
                };
                old.Stop();
            }
            else
            {
                // Builds a path like "<UnitMeshesPath><UnitCode>/<UnitCode>_5Attack" from the
                // direction-plus-action name.
                var path = GameMapController.I.UnitMeshesPath + Data.UnitCode + "/" + Data.UnitCode + "_" + anim;

                var o = Resources.Load<GameObject>(path);

                // A missing prefab logs and returns before ClearMeshes, so the current mesh stays.
                if (o == null)
                {
                    Debug.LogError("Invalid unit anim path: " + path);
                    return;
                }

                CurrenAnimationName = anim;

                ClearMeshes();

                _meshAnim = Instantiate(o);

                _meshAnim.transform.SetParent(MeshesRoot);
                _meshAnim.transform.localPosition = Vector3.zero;
                // Takes the rotation of MeshesRoot's parent, so the mesh faces the same way as the
                // unit root.
                _meshAnim.transform.rotation = _meshAnim.transform.parent.parent.rotation;

                _meshAnimator = _meshAnim.GetComponent<MeshAnim2>();

                var maskedRenderer = _meshAnim.GetComponent<MeshMaskedRenderer2>();

                Color color;

                // Body armor, head armor and leg cloth paints of the warband fill the renderer's
                // three mask colors, each parsed from its hex string.
                var paintData = Game.I.Config.GetColor(Warband.BasePaints.ArmorBody);
                ColorUtility.TryParseHtmlString(paintData.HexColor, out color);
                maskedRenderer.Color1 = color;

                paintData = Game.I.Config.GetColor(Warband.BasePaints.ArmorHead);
                ColorUtility.TryParseHtmlString(paintData.HexColor, out color);
                maskedRenderer.Color2 = color;

                paintData = Game.I.Config.GetColor(Warband.BasePaints.ClothLegs);
                ColorUtility.TryParseHtmlString(paintData.HexColor, out color);
                maskedRenderer.Color3 = color;

                // The key delay must be set before Init and Play so the clip runs at its action's
                // speed.
                _meshAnimator.TimeBetweenKeys = GetDelayByAnimName(anim);
                _meshAnimator.Init();

                if (anim.Contains("TakeDamage"))
                {
                    // Hit clips shake the game camera at frame 10 of their In state.
                    _meshAnimator.AddEventToFrame(MeshAnim2.AnimationStateE.In, 10, GameMapController.I.GameCamera.Shake);
                }


                _meshAnimator.OnAnimFinishedEvent = OnAnimFinished;
                _meshAnimator.Play();
            }
        }

        private float GetDelayByAnimName(string anim)
        {
            // The checks run in order and the first substring match wins, so "3Attack" gets
            // AttackAnimationDelay; a name matching none gets 0.01 seconds.
            if (anim.Contains("Attack"))
                return AttackAnimationDelay;

            if (anim.Contains("Idle"))
                return IdleAnimationDelay;

            if (anim.Contains("TakeDamage"))
                return TakeDamageAnimationDelay;

            if (anim.Contains("Die"))
                return DieAnimationDelay;

            if (anim.Contains("WarCry"))
                return WarCryAnimationDelay;

            if (anim.Contains("Parre"))
                return ParreAnimationDelay;

            if (anim.Contains("Ability"))
                return AbilityAnimationDelay;

            if (anim.Contains("Reload"))
                return ReloadAnimationDelay;

            return 0.01f;
        }

        private void OnAnimFinished()
        {
        }

        private void ClearMeshes()
        {
            Destroy(_meshAnim);
            _meshAnim = null;
            _meshAnimator = null;
        }

        internal void Free()
        {
        }
        #endregion

        public void UpdateModificators()
        {
            // The first count slots are shown, and sprites in hidden slots are unloaded. Sprites
            // are then assigned in the collection's enumeration order. Having more modificators
            // than slots throws IndexOutOfRangeException.
            var count = Data.Modificators.Count;

            for (int i = 0; i < Modificators.Length; i++)
            {
                Modificators[i].gameObject.SetActive(i < count);
                if (!Modificators[i].gameObject.activeSelf)
                    Resources.UnloadAsset(Modificators[i].sprite);
            }

            var abilityCount = 0;

            foreach (var mod in Data.Modificators)
            {
                Modificators[abilityCount].sprite = Resources.Load<Sprite>("Units/Modificators/" + mod.Value.Name);
                abilityCount++;
            }
        }

        internal void TryShootAttack(string unitId)
        {
            // Adds a null-or-empty id check to the same gates TryAttack uses.
            if (string.IsNullOrEmpty(unitId) || AvaliableStepCount <= 0) return;

            var enemyUnit = GameMapController.I.Units.FirstOrDefault(x => x.Data.UniqId == unitId);

            if (enemyUnit == null || !enemyUnit.IsEnemy) return;
        }

        /// <summary>
        /// A miss and a hit play the same Ability clip, and both end the unit's steps.
        /// </summary>
        internal void DoShootMiss(Hex hex)
        {
            ChangeDirection(Utils.GetNewDirection(CurrentHex, hex));
            PlayAnim(CurrentDirection + "Ability");
            AvaliableStepCount = 0;
        }

        internal void DoShoot(Hex hex)
        {
            ChangeDirection(Utils.GetNewDirection(CurrentHex, hex));
            PlayAnim(CurrentDirection + "Ability");
            AvaliableStepCount = 0;
        }

        internal void HideDiceDiscountInfo()
        {
            if (_helper != null)
                _helper.BlockInfo.SetActive(false);
        }

        internal void ShowBlockRangeInfo()
        {
            if (_helper == null) return;
            // Shows the current DiceBlockCount (1 by default) in the helper's badge; this does
            // nothing until Init has found the helper.
            _helper.BlockCountText.text = DiceBlockCount.ToString();
            _helper.BlockInfo.SetActive(true);
        }

        public bool HasEnemyInControlZone()
        {
            return false;
        }

        public int DiceBlockCount = 1;

        internal void DoIdle()
        {
            // Requires a mesh animation to exist, since _meshAnimator is dereferenced directly.
            _meshAnimator.Stop();
        }

        internal void DoWarCry()
        {
            PlayAnim(CurrentDirection + "WarCry");
        }

        public void ShowHaveBuff(bool haveBuff)
        {
            Buff.SetActive(haveBuff);
        }
    }
}
