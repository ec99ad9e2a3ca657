/*
 * Drives one unit's on-map visuals in a Unity hex battle scene. It places the unit at a hex with a
 * depth derived from the hex, turns it toward targets, and drives an Animator whose events come
 * back through OnAnimationEvent to pick per-direction sprites by name. Combat calls such as
 * DoAttack, DoShoot, DoDamage, DoContrAttack and DoParre share one pattern: face the other hex,
 * set flags like _isParry, then play a "kick_" or "take_" state. Idle and shadow sprites are
 * cached in static dictionaries shared by every instance and keyed by sprite name plus unit code.
 * Awake must fetch the Animator and Start must create the caches before Init or ChangeDirection
 * run, and Data must be assigned before Init.
 */
using Assets.Logic.LogicBushido.Data.Units;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido;
using Assets.Logic.LogicBushido.Tools;
using System.Linq.Expressions;
using DG.Tweening;

namespace Assets.Scripts.Controllers
{
    public class UnitSpriteController : MonoBehaviour
    {
        public Unit Data;
        /// <summary>
        /// Per-direction animation sprites and their masks, loaded from the folder for the current
        /// direction by PlayAnim.
        /// </summary>
        Sprite[] sprites;
        Sprite[] spritesM;
        Sprite[] spritesSFX;
        /// <summary>
        /// Shared by all instances; keys are the sprite name with Data.UnitCode appended, so units
        /// with different codes never overwrite each other's entries. Shadow sprites are stored
        /// here too.
        /// </summary>
        static Dictionary<string, Sprite> idleSprites;
        static Dictionary<string, Sprite> idleSpritesM;

        public string UnitTexturePath;
        private PathTrack _path = new PathTrack();
        
        public SpriteRenderer BaseA;
        public SpriteRenderer BaseSelected;
        public SpriteRenderer Shadow;
        public float MoveSpeed = 0.1f;
        Assets.Scripts.Tools.SpriteMaskedRenderer maskRenderer;
        /// <summary>
        /// _isParry decides whether a "take" animation event shows parry ("pry") or damage ("dam")
        /// frames; _isRangeAttack is set by DoShoot and cleared by PlayIdle.
        /// </summary>
        bool _isRangeAttack, _isParry;
        
        public GameObject Buff;
        public SpriteRenderer SfxRenderer;
        public SpriteRenderer[] Modificators;       
        public bool IsRange;
        private UnitRenderHelper _helper;
        /// <summary>
        /// Set by PlayAnim and cleared by PlayIdle; Update uses it to detect the Animator returning
        /// to Idle after an animation.
        /// </summary>
        private bool _animationStarted;
        public bool IsEnemy;
        private Hex _currentHex = new Hex(0, 0);
        public WarbandData Warband;
        bool _doContrAttack;
        UnitSpriteController _attackerUnit;
        int _damage;
        public int DiceBlockCount = 1;
        bool _isMove;        
        int _currentDirection;
        Animator _unityAnimator;
        public string CurrenAnimationName;       
        [Space(10f)]
        public float HilightAnimationTime = 0.28f;
        /// <summary>
        /// The attacker from the last DoDamage call; cleared in Init and OnDestroy.
        /// </summary>
        UnitSpriteController _myKiller;
        public int AvaliableStepCount;
        private bool _isAlreadyKilled;

        public Hex CurrentHex
        {
            get { return _currentHex; }
            // Besides storing the hex, pushes the unit's z so later rows sort at smaller z. For
            // hex (3, 2): z = -1000 - (20 * 2 + 3) = -1043. Each hex gets a distinct z only while
            // X stays within 0..19.
            set
            {
                _currentHex = value;
                var v = transform.localPosition;
                v.z = -1000 - ((20 * _currentHex.Y) + _currentHex.X);
                transform.localPosition = v;
            }
        }

        public bool IsMove
        {
            get { return _isMove; }
            set
            {
                _isMove = value;
                // Writes the Animator parameter only when it actually changes.
                if (_unityAnimator.GetBool("IsMove") != value)
                {
                    _unityAnimator.SetBool("IsMove", value);
                }
            }
        }       

        private void Update()
        {
            // Fires once per animation: PlayAnim raises the flag and it stays up until the
            // Animator's layer 0 reaches the Idle state.
            if (_animationStarted && IsIdleAnimation())
            {
                OnAnimFinished();
            }
        }

        void Start()
        {
            // The first instance to start creates the shared caches, and later instances reuse
            // them. ChangeDirection and PlayIdle index these dictionaries, so they need Start to
            // have run first.
            if (idleSprites == null)
            {
                idleSprites = new Dictionary<string, Sprite>();
            }

            if (idleSpritesM == null)
            {
                idleSpritesM = new Dictionary<string, Sprite>();
            }
        }

        public int CurrentDirection
        {
            get
            {
                return _currentDirection;
            }
            private set
            {
                // Directions above 2 set the Animator's Mirror flag and 0..2 clear it, so only
                // three directions need their own Animator states. Every change also resets the
                // sprite to idle through PlayIdle.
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
                if (_unityAnimator.GetBool("Mirror"))
                {
                    _unityAnimator.SetBool("Mirror", false);
                }
                PlayIdle();
            }
        }

        void Awake()
        {
            // Overrides any value set in the inspector; every resource path below is built from
            // this prefix.
            UnitTexturePath = "Texture/Units/";
            _unityAnimator = gameObject.GetComponent<Animator>();
        }

        public void UpdateBase()
        {
            // Enemy bases are tinted red and own units white. The selected unit's highlight loops
            // forever, fading from opaque to transparent over HilightAnimationTime. DOKill runs
            // before each reset so tweens don't stack.
            BaseA.color = (!IsEnemy ? UnityEngine.Color.white : UnityEngine.Color.red);
            if (GameMapController.I.SelectedUnit != null && GameMapController.I.SelectedUnit.Data.UniqId == Data.UniqId)
            {
                BaseSelected.enabled = true;
                BaseSelected.DOKill();
                BaseSelected.color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);
                BaseSelected.DOFade(0f, HilightAnimationTime).SetEase(Ease.InOutBounce).SetLoops(-1);
            }
            else
            {
                BaseSelected.DOKill();
                BaseSelected.color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);
                BaseSelected.enabled = false;
            }
        }

        public Pair<int, int> CalcDamage(int damage)
        {
            // Returns (damage absorbed by armor, overflow as a negative number). Armor 5 and
            // damage 3 gives (3, 0); armor 3 and damage 5 gives minus = -2 and so (3, -2). The
            // sign of the incoming damage is ignored.
            Pair<int, int> ans = new Pair<int, int>(0, 0);
            damage = Mathf.Abs(damage);
            int armor = Data.GetGameStat("Armor");
            int minus = armor - damage;
            if (minus >= 0)
            {
                ans.Item1 = damage;
            }
            else
            {
                ans.Item1 = armor;
                ans.Item2 = (minus);
            }
            return ans;
        }

        public void OnDestroy() {            
            _myKiller = null;
            _attackerUnit = null;
        }

        internal Pair<int, int> DoDamage(Hex hex, UnitSpriteController attackerUnit, int damage, bool isShoot)
        {
            Pair<int, int> ans = new Pair<int, int>(0, 0);
            // Same split as CalcDamage, but also records the attacker, turns toward it and plays
            // the take state with _isParry cleared, so the animation event later picks "dam"
            // frames.
            _myKiller = attackerUnit;
            damage = Mathf.Abs(damage);
            var dir = Utils.GetNewDirection(CurrentHex, hex);
            ChangeDirection(dir);
            _isParry = false;
            _unityAnimator.Play("take_" + CurrentDirection);
            int armor = Data.GetGameStat("Armor");
            // A fire shot from a ranged attacker ignores armor entirely. Damage 4 gives minus = -4
            // and result (0, -4), where a normal hit against armor 3 would give (3, -1).
            int minus = ((isShoot && attackerUnit.IsRange && attackerUnit.Data.IsFireShoot) ? -damage : armor - damage);

            if (minus >= 0)
            {
                ans.Item1 = damage;
            }
            else
            {
                ans.Item1 =  (isShoot && attackerUnit.IsRange && attackerUnit.Data.IsFireShoot) ? 0 : armor;
                ans.Item2 = (minus);
            }
            return ans;
        }

        internal void DoContrAttack(Hex hex, UnitSpriteController attackerUnit, int damage)
        {
            // Records the counter-attack target and damage, then plays the take state as a parry
            // so the event selects "pry" frames.
            _doContrAttack = true;
            var dir = Utils.GetNewDirection(CurrentHex, hex);            
            ChangeDirection(dir);
            _attackerUnit = attackerUnit;
            _damage = (damage);
            _isParry = true;
            _unityAnimator.Play("take_" + CurrentDirection);
        }

        internal void DoReload()
        {
            // Zeroing the steps makes the AvaliableStepCount > 0 guard in TryAttack and
            // TryShootAttack fail for this unit; DoShootMiss, DoShoot and DoAttack do the same.
            AvaliableStepCount = 0;
        }

        internal void DoWarCry() {
            // The name is the direction digit followed by "WarCry", for example "3WarCry" when
            // facing direction 3.
            PlayAnim(CurrentDirection + "WarCry");
        }


        private void OnAnimFinished()
        {
        }

        public void UpdateModificators()
        {
            // The first Data.Modificators.Count renderers are shown and the rest hidden, with
            // their sprites unloaded. Each shown renderer then gets the sprite named after its
            // modifier, in dictionary enumeration order.
            int count = Data.Modificators.Count;
            for (int i = 0; i < Modificators.Length; i++)
            {
                Modificators[i].gameObject.SetActive(i < count);
                if (!Modificators[i].gameObject.activeSelf)
                {
                    Resources.UnloadAsset(Modificators[i].sprite);
                }
            }
            int ind = 0;
            foreach (var m in Data.Modificators)
            {
                Modificators[ind].sprite = Resources.Load<Sprite>("Units/Modificators/" + m.Value.Name);
                ind++;
            }
        }

        internal void DoShootMiss(Hex hex)
        {
            var dir = Utils.GetNewDirection(CurrentHex, hex);
            ChangeDirection(dir);
            AvaliableStepCount = 0;
        }

        public void OnAnimationEvent(string name)
        {
            Debug.LogError("OnAnimationEvent - " + name);
            string anim = String.Empty;
            // Maps Animator event names to sprite names. "kick" becomes "atk", and "take" becomes
            // "dam" or "pry" depending on _isParry. Then "0" and the event name's last character
            // are appended, so an event ending in '1' yields "atk01", the frame that triggers
            // AttackSfx. The name must be non-empty because its last character is read.
            if (name.Contains("kick"))
            {
                anim = "atk";
            }
            else
            if (name.Contains("take"))
            {
                if (!_isParry)
                {
                    anim = "dam";
                }
                else
                {
                    anim = "pry";
                }
            }
            anim = anim + "0" + name[name.Length - 1];
            PlayAnim(anim);
        }

        void PlayIdle()
        {
            // Returning to idle clears both flags, which also ends the Update check for the
            // current animation.
            _isRangeAttack = false;
            _animationStarted = false;
            string idleName = String.Empty;
            string idleMaskName = String.Empty;


            string path = UnitTexturePath + Data.UnitCode + "/idle";
            // The exact idle key for this direction is checked, so each unit code loads its own
            // sprites.
            if (!idleSprites.ContainsKey(CurrentDirection + "idl00" + Data.UnitCode) || !idleSpritesM.ContainsKey(CurrentDirection + "idl00m" + Data.UnitCode))
            {
                foreach (var v in Resources.LoadAll<Sprite>(path))
                {
                    idleName = v.name + Data.UnitCode;
                    idleSprites[idleName] = v;
                }

                foreach (var v in Resources.LoadAll<Sprite>(path + "m"))
                {
                    idleMaskName = v.name + Data.UnitCode;
                    idleSpritesM[idleMaskName] = v;
                }
            }
            var s1 = idleSprites[CurrentDirection + "idl00" + Data.UnitCode];
            var s2 = idleSpritesM[CurrentDirection + "idl00m" + Data.UnitCode];
            if (s1 == null || s2 == null)
            {
                Debug.Log("Sprite = null - " + CurrentDirection + "idl00" + Data.UnitCode);
            }
            else
            {
                CurrenAnimationName = "idle";
                SetSprite(s1, s2);
            }
        }

        public bool IsIdleAnimation()
        {
            return _unityAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle");
        }

        void PlayAnim(string name)
        {         
            _animationStarted = true;
            string path = UnitTexturePath + Data.UnitCode + "/" + CurrentDirection;
            Debug.Log("path - " + path);
            // Main frames are matched by name and must not end in "m"; masks must contain the name
            // followed by "m". For "atk01", this pairs a sprite containing "atk01" with one
            // containing "atk01m".
            if (sprites == null || sprites.Any())
            {
                sprites = Resources.LoadAll<Sprite>(path);
                spritesM = Resources.LoadAll<Sprite>(path + "m");
            }
            Sprite main = sprites.FirstOrDefault(x => x.name.Contains(name) && !x.name.EndsWith("m"));
            Sprite mask = spritesM.FirstOrDefault(x => x.name.Contains(name + "m"));

            if (main == null || mask == null)
            {
                Debug.Log("Sprite = null - " + name);
            }
            else
            {
                if (name.Contains("atk01"))
                {
                    AttackSfx();
                }

                CurrenAnimationName = name;
                SetSprite(main, mask);
            }
        }

        private void AttackSfx()
        {
            string path = UnitTexturePath + Data.UnitCode + "/efx";
            Debug.Log("path - " + path);
            if (spritesSFX == null || spritesSFX.Any())
            {
                spritesSFX = Resources.LoadAll<Sprite>(path);                
            }

            // Picks the effect frame for the current direction, such as "2atk00s". It shows the
            // renderer at full alpha, then fades it out over half a second and deactivates it when
            // the fade completes.
            Sprite main = spritesSFX.FirstOrDefault(x => x.name.Contains(CurrentDirection + "atk00s"));      
                     
            {
                SfxRenderer.gameObject.SetActive(true);
                SfxRenderer.sprite = main;
                SfxRenderer.DOFade(1f, 0f);
                SfxRenderer.DOKill(true);
                SfxRenderer.DOFade(0f, 0.5f).OnComplete(() => SfxRenderer.gameObject.SetActive(false));
            }
        }

        internal void DoIdle()
        {
            PlayIdle();
        }   

        void SetSprite(Sprite main, Sprite mask)
        {
                       
        }

        internal void DoShoot(Hex hex)
        {
            var dir = Utils.GetNewDirection(CurrentHex, hex);
            ChangeDirection(dir);            
            _isRangeAttack = true;
            // Same as DoAttack, but also marks the attack as ranged before the kick state plays.
            _unityAnimator.Play("kick_0" + CurrentDirection);
            AvaliableStepCount = 0;
        }

        internal void HideDiceDiscountInfo()
        {            
            if (_helper != null)
            {                
                // No-op when the object has no UnitRenderHelper; Init calls this before fetching
                // _helper.
                _helper.BlockInfo.SetActive(false);
            }
        }

        internal void ShowBlockRangeInfo()
        {
            if (_helper == null)
            {
                return;
            }

            // Shows DiceBlockCount on the helper's block panel; it does nothing until Init has
            // found a UnitRenderHelper.
            _helper.BlockCountText.text = DiceBlockCount.ToString();
            _helper.BlockInfo.SetActive(true);
        }

        
        public bool HasEnemyInControlZone()
        {           
            return false;
        }
        
        

        public void ShowHaveBuff(bool haveBuff)
        {
           Buff.SetActive(haveBuff);
        }

        internal void TryShootAttack(string unitId)
        {
            // A null or empty id returns at once. Otherwise the target is looked up among the
            // map's units and must be an enemy, and the unit must still have steps left.
            if (string.IsNullOrEmpty(unitId))
            {
                return;
            }
            if (AvaliableStepCount > 0)
            {
                var unit = GameMapController.I.Units.FirstOrDefault(x => x.Data.UniqId == unitId);
                if (unit != null && unit.IsEnemy)
                {
                    
                }
            }
        }

        internal void DoParre(Hex hex)
        {
            var dir = Utils.GetNewDirection(CurrentHex, hex);
            ChangeDirection(dir);
            // Turns toward the hex and plays the take state as a parry, without recording an
            // attacker or damage as DoContrAttack does.
            _isParry = true;
            _unityAnimator.Play("take_" + CurrentDirection);
        }

        public void DoAttack(Hex hex)
        {
            var dir = Utils.GetNewDirection(CurrentHex, hex);            
            ChangeDirection(dir);

            // Playing the kick state leads to the "kick" animation event, which shows the matching
            // "atk" sprites. Steps are zeroed because the unit has attacked.
            _unityAnimator.Play("kick_0" + CurrentDirection);
            AvaliableStepCount = 0;
        }

        internal void Init(Hex pos, WarbandData warband)
        {
            HideDiceDiscountInfo();
            // Data must already be assigned: ownership decides IsEnemy, and this runs before
            // UpdateBase uses it for the base colour.
            IsEnemy = Data.OwnerId != GameState.Instance.MyId;
            Warband = warband;
            transform.SetParent(GameMapController.I.ObjectsRoot);
            // HexToWorld sets x and y; the CurrentHex assignment below then overwrites z with the
            // depth for the hex.
            transform.localPosition = GameMapController.HexToWorld(pos, 0f);
            _helper = gameObject.GetComponent<UnitRenderHelper>();
            IsRange = Data.IsRange;
            CurrentHex = pos;
            AvaliableStepCount = Data.GetGameStat("Agility"); 
            UpdateBase();
            _myKiller = null;
            // Units on rows with Y >= 0 start facing 5, which is mirrored, and the others face 2.
            // This call also loads idle and shadow sprites, so it needs the Start-created caches.
            ChangeDirection(pos.Y >= 0 ? 5 : 2);           
            InitColors();
        }

        private void InitColors()
        {
            
        }

       

        public void TryAttack(string unitId)
        {
            if (AvaliableStepCount > 0)
            {
                var unit = GameMapController.I.Units.FirstOrDefault(x => x.Data.UniqId == unitId);
                if (unit != null && unit.IsEnemy)
                {
                    
                }
            }
        }

        public void ChangeDirection(int newDir)
        {
            CurrentDirection = newDir;
            if (Shadow != null)
            {
                // Shadow frames for a unit code are loaded into the shared idle cache only once,
                // detected by any key containing "shd" plus the code. If no key matches the
                // current direction, FirstOrDefault returns an empty entry and the shadow sprite
                // becomes null.
                if (!idleSprites.Any(x => x.Key.Contains("shd" + Data.UnitCode) ))
                {
                    string path = (UnitTexturePath + "/" + Data.UnitCode + "/shd");
                    foreach (var v in Resources.LoadAll<Sprite>(path))
                    {
                        string idleName = v.name + Data.UnitCode;
                        idleSprites.Add(idleName, v);
                    }
                }
                Shadow.sprite = idleSprites.FirstOrDefault( x => x.Key.Contains( CurrentDirection + "shd" + Data.UnitCode)).Value;
            }
        }

        public void TryMove(Hex to)
        {
            // Asking to move onto the current hex returns before any pathfinding.
            if (to.X == CurrentHex.X && to.Y == CurrentHex.Y)
            {
                return;
            }
            _path = GameMapController.I.FindPath(CurrentHex, to, Data.GetGameStat("Agility"));
            // A path counts Track.Count - 1 steps, treating the first entry as the start. With
            // Agility 3, a five-entry track is 4 steps and is rejected, as is an empty track.
            if ( _path.Track.Count <= 0 || _path.Track.Count - 1 > Data.GetGameStat("Agility") )
            {
                return;
            }
            GameMapController.I.HidePath();
        }

        public void MoveTo(PathTrack path)
        {
            
        }
    }
}
