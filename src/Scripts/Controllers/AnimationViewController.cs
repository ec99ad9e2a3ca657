/*
 * Drives the battle view. It keeps one UnitView per unit unique id and plays queued IAnimation
 * objects one at a time from Update: first the main queue, then the second queue, then deferred
 * unit deletions. While a queue has entries, control is blocked. Once the started animation
 * reports complete and the main queue is empty, it returns to OnControl. Other methods create and
 * remove unit views from the dynamic map, pass buffs, dice drops and floating text to helpers,
 * place named custom animators on hexes and tween the UI camera. Start must run before the queue
 * methods are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Logic.LogicBushido;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;
using Assets.Logic.LogicBushido.BuffView;
using Assets.Scripts.Common;
using Assets.Scripts.Common.UnitAnimation;
using Assets.Scripts.Controllers.UI;
using DG.Tweening;
using UnityEngine.Purchasing;
using UnityEngine.UI;
 
namespace Assets.Scripts.Controllers
{
  public class AnimationViewController : ViewController
  {
    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it points at the live controller or is null.
    /// </summary>
    public static AnimationViewController I { get; private set; }
    public GameObject UnitPrefab;
    public DiceDropperController MyDropper;
    public DiceDropperController EnemyDropper;
    public DiceDropperController AnotherMyDropper;
    public DiceDropperController AnotherEnemyDropper;
    public GameAudioSourceController SoundList;
    /// <summary>
    /// Static, so the named animators are shared by all instances and outlive this component; the
    /// keys are the names given to CreateCustomAnimatorOnHex.
    /// </summary>
    protected static Dictionary<string, Animator> _CustomAnimators;
    public List<GameObject> AnimatorPrefabs;
    public GameObject FlyTextPrefab;
    public Transform FlyTextRoot;
    /// <summary>
    /// Main queue; Update always plays its head before it looks at _animationsSecond.
    /// </summary>
    private List<IAnimation> _animations;
    /// <summary>
    /// Played only while the main queue is empty.
    /// </summary>
    private List<IAnimation> _animationsSecond;
    /// <summary>
    /// Filled by UnitDie; Update destroys one of these views per frame, and only when both queues
    /// are empty.
    /// </summary>
    private List<string> _unitsToDelete;
    /// <summary>
    /// Invoked when a dequeue leaves both queues empty.
    /// </summary>
    public Action AllAnimationCompleteAction;
    /// <summary>
    /// The last animation started; the next one waits until it reports IsComplete.
    /// </summary>
    private IAnimation _currentAnimation;
    /// <summary>
    /// Written by SaveCameraPosition and read back by BackCameraPosition.
    /// </summary>
    private float _cameraOrthoSize;
    private Vector3 _cameraPosition;

    private void Start()
    {
      I = this;
      if (SoundList == null)
      {
        SoundList = gameObject.AddComponent<GameAudioSourceController>();
      }
      SoundList.Init(AudioType.EffectOnce);
      _animations = new List<IAnimation>();
      _animationsSecond = new List<IAnimation>();
      _units = new Dictionary<string, UnitView>();
      _unitsToDelete = new List<string>();
      GameEventHolder.Instance.OnUnitSync += OnUnitSync;
    }


    private void OnDestroy()
    {
      I = null;
    }

    /// <summary>
    /// Refreshes the modifiers shown on the synced unit's view; if no view exists for its id, it
    /// only logs an error.
    /// </summary>
    private void OnUnitSync(Unit obj)
    {
      if (_units.ContainsKey(obj.UniqId))
      {
        _units[obj.UniqId].UpdateModificators();
      }
      else
      {
        Debug.LogError("Unit already delete - " + obj.UnitCode + " " + obj.IsLive + " " + obj.UniqId);
      }
    }

    /// <summary>
    /// Destroys every unit view and clears the main queue but not the second one. With hard set, it
    /// also deletes each unit from the current room's map and empties _units; without it, the
    /// entries stay and point at destroyed objects.
    /// </summary>
    public void ClearUnits(bool hard = true)
    {
      if (_animations == null)
        return;

      _animations.Clear();

      foreach (var uniqId in _units.Keys)
      {
        Destroy(_units[uniqId].gameObject);

        if (hard)
        {
          GameState.Instance.CurrentRoom.DeleteUnitOnMap(uniqId);
        }
      }

      if (hard)
      {
        _units.Clear();
      }
    }

    /// <summary>
    /// Dead ids are collected first and destroyed afterwards, because removing from _units while
    /// enumerating its keys would throw.
    /// </summary>
    public void ClearDieUnits()
    {
      if (_animations == null)
        return;

      _animations.Clear();
      var uniqIds = new List<string>();
      foreach (var uniqId in _units.Keys)
      {
        if (!GameState.Instance.DynamycMap.GetUnitByUniqId(uniqId).IsLive)
          uniqIds.Add(uniqId);
      }
      DestroyUnitsByList(uniqIds);
    }

    /// <summary>
    /// Each id must have a view, or the indexer throws KeyNotFoundException; a null or empty list
    /// does nothing.
    /// </summary>
    public void DestroyUnitsByList(List<string> units)
    {
      if (units != null && units.Count > 0)
      {
        foreach (var uniqId in units)
        {
          Destroy(_units[uniqId].gameObject);
          _units.Remove(uniqId);
        }
      }
    }

    public void DestroyUnits()
    {
      if (_units != null && _units.Count > 0)
      {
        foreach (var uniqId in _units.Keys)
        {
          Destroy(_units[uniqId].gameObject);
        }
        _units.Clear();
      }
    }


    public void AllAnimationComplete()
    {
      if (AllAnimationCompleteAction != null)
        AllAnimationCompleteAction();
    }

    /// <summary>
    /// Replaces the main queue, the unit map and the delete list with empty ones; it leaves the
    /// second queue alone and destroys no existing views.
    /// </summary>
    public void InitUnits()
    {
      _animations = new List<IAnimation>();
      _units = new Dictionary<string, UnitView>();
      _unitsToDelete = new List<string>();
    }

    public UnitView GetUnitAnimator(string uniqId)
    {
      if (_units.ContainsKey(uniqId))
        return _units[uniqId];
      else
        return null;
    }

    /// <summary>
    /// True when the main queue is null or empty and the second queue exists and is empty.
    /// </summary>
    public bool IsAllAnimationComplete()
    {
      return (_animations == null || _animations.Count == 0) && (_animationsSecond != null && _animationsSecond.Count == 0);
    }

    private void Update()
    {
      if (GameState.Instance.CurrentRoom == null)
        return;

      if (_animations != null && _animations.Count > 0)
      {
        ViewState = ViewState.BlockControl;
        // Nothing new starts while the current animation runs, so queued animations play strictly
        // one after another.
        if (_currentAnimation == null || (_currentAnimation != null && _currentAnimation.IsComplete()))
        {
          try
          {
            PlayAnim(_animations[0]);
          }
          catch (Exception e)
          {
            GameState.Instance.Logger.LogException(e.ToString());
          }
          finally
          {
            // The removal is in finally, so an animation whose Play throws is still dropped and
            // logged and cannot stall the queue.
            _animations.RemoveAt(0);

            // Checked right after the last entry is started, so the callback fires when that
            // animation begins, not when it ends.
            if (IsAllAnimationComplete())
              AllAnimationComplete();
          }
        }
      }
      else
      {
        if (_animationsSecond != null && _animationsSecond.Count > 0)
        {
          ViewState = ViewState.BlockControl;
          if (_currentAnimation == null || (_currentAnimation != null && _currentAnimation.IsComplete()))
          {
            try
            {
              PlayAnim(_animationsSecond[0]);
            }
            catch (Exception e)
            {
              GameState.Instance.Logger.LogException(e.ToString());
            }
            finally
            {
              _animationsSecond.RemoveAt(0);

              if (IsAllAnimationComplete())
                AllAnimationComplete();
            }
          }
        }
        else
          if (_unitsToDelete != null && _unitsToDelete.Count > 0)
          {
            // One deletion per frame, after the current animation has finished; an id with no view
            // is just dropped, and the selected unit's available moves are refreshed either way.
            if (_currentAnimation == null || _currentAnimation.IsComplete())
            {

              if (_units.ContainsKey(_unitsToDelete[0]))
              {
                Destroy(_units[_unitsToDelete[0]].gameObject);
                _units.Remove(_unitsToDelete[0]);
              }

              _unitsToDelete.RemoveAt(0);
              Debug.Log("Remove unit");
              GameState.Instance.ViewUpdater.UpdateSelectedUnitAvaliableMove();
            }
          }

        // Reached only while the main queue is empty; once the started animation completes, it is
        // forgotten and control is given back.
        if (_currentAnimation != null && _currentAnimation.IsComplete())
        {
          if (_animations == null || _animations.Count == 0)
          {
            _currentAnimation = null;
            ViewState = ViewState.OnControl;
          }
        }
      }
    }

    /// <summary>
    /// Empties both queues and forgets the current animation without calling anything on it;
    /// pending unit deletions are kept.
    /// </summary>
    public void ClearAnimationQueue()
    {
      _animations.Clear();
      _animationsSecond.Clear();
      _currentAnimation = null;
      ViewState = ViewState.OnControl;
    }

    public void HideHealthBars()
    {
      foreach (var keyValuePair in _units)
      {
        keyValuePair.Value.HideHealthBar();
      }
    }

    public void ShowHealthBars()
    {
      foreach (var keyValuePair in _units)
      {
        keyValuePair.Value.ShowHealthBar();
      }
    }

    private void PlayAnim(IAnimation unitAnimation)
    {
      _currentAnimation = unitAnimation;
      unitAnimation.Play(this);
    }

    public void AddAnimation(IAnimation anim)
    {
      _animations.Add(anim);
    }

    public void AddAnimationSecond(IAnimation anim)
    {
      _animationsSecond.Add(anim);
    }

    /// <summary>
    /// Puts the animation at the head of the main queue, so it plays after the running animation,
    /// ahead of all earlier queued ones.
    /// </summary>
    public void InjectAnimation(IAnimation anim)
    {
      _animations.Insert(0, anim);
    }

    /// <summary>
    /// Inserts at the index of the first entry whose exact type is EndCampaignMap, so the new
    /// animation plays just before that entry; if there is no such entry, the animation is not
    /// queued.
    /// </summary>
    public void InjectAnimationAfterEndCampaign(IAnimation anim)
    {
      int index = _animationsSecond.FindIndex(x => x.GetType() == typeof(EndCampaignMap));
      if (index != -1)
      {
        _animationsSecond.Insert(index, anim);
      }
    }

    /// <summary>
    /// Requires a view for unitId; the buff effect goes to the view's UnitBuffViewHelper, and any
    /// stance other than none is also added to the view.
    /// </summary>
    public void AddBuff(string unitId, BuffViewData data)
    {
      var animator = GetUnitAnimator(unitId);
      var buffViewHelper = animator.gameObject.GetComponent<UnitBuffViewHelper>();
      buffViewHelper.AddNewEffect(data);

      if (data.StanceType != StanceViewType.none)
        animator.AddStance(data.StanceType);
    }

    /// <summary>
    /// An id without a view is ignored; the stance is removed the same way AddBuff adds it.
    /// </summary>
    public void DeleteBuff(string unitId, BuffViewData data)
    {
      var animator = GetUnitAnimator(unitId);
      if (animator == null)
        return;

      var buffViewHelper = animator.gameObject.GetComponent<UnitBuffViewHelper>();
      buffViewHelper.DeleteEffect(data);

      if (data.StanceType != StanceViewType.none)
        animator.DeleteStance(data.StanceType);
    }

    public void CheckBuffList(string unitId, List<BuffViewData> datas)
    {
      var animator = GetUnitAnimator(unitId);
      if (animator == null)
        return;
      var buffViewHelper = animator.gameObject.GetComponent<UnitBuffViewHelper>();
      buffViewHelper.CheckBuffList(datas);
    }

    /// <summary>
    /// Both ids must have views. The attack counts as leftward when the attacker's world x is less
    /// than the target's. The drop hex is taken next to the attacker on that side, and the dropper
    /// is chosen by the attacker's IsEnemy flag.
    /// </summary>
    public void DropDice(string uniqId, Dice dice, string targetId, int countBlockedDice)
    {
      var unitAnimator = _units[uniqId];
      var enemyAnimator = _units[targetId];

      var unitPos = HexToWorld(unitAnimator.CurrentHex, 0);
      var enemyPos = HexToWorld(enemyAnimator.CurrentHex, 0);


      var leftAttack = unitPos.x < enemyPos.x;


      var hex = GetHexForDropDice(unitAnimator.CurrentHex, leftAttack);

      if (dice.UnCounted)
      {
        // Uncounted dice step one more hex from the first drop hex and use the separate "Another"
        // droppers.
        hex = GetHexForDropDice(hex, leftAttack);
        if (unitAnimator.IsEnemy)
        {
          AnotherEnemyDropper.DropDice(hex, dice, false, countBlockedDice);
        }
        else
        {
          AnotherMyDropper.DropDice(hex, dice, false, countBlockedDice);
        }

      }
      else
        if (unitAnimator.IsEnemy)
        {
          EnemyDropper.DropDice(hex, dice, false, countBlockedDice);
        }
        else
        {
          MyDropper.DropDice(hex, dice, false, countBlockedDice);
        }
    }

    /// <summary>
    /// Only queues the id; Update destroys the view once both animation queues have drained.
    /// </summary>
    public void UnitDie(string uniqId)
    {
      _unitsToDelete.Add(uniqId);
    }

    /// <summary>
    /// Makes a view for each occupied cell, animated or not; _units.Add throws on an id that is
    /// already present, so old views must be cleared first.
    /// </summary>
    public void SetupUnits(bool animate = true)
    {
      foreach (var cell in DynamycMap.Cells)
      {
        if (!DynamycMap.IsUnitOnCell(cell))
          continue;

        Debug.Log("SetupUnits()");

        var go = Instantiate(UnitPrefab);
        go.transform.SetParent(ObjectsRoot);

        var animator = go.GetComponent<UnitView>();

        var unit = DynamycMap.GetUnitOnCell(cell);

        if (animate)
          animator.InitAndAnimate(cell.Hex, unit);
        else
          animator.Init(cell.Hex, unit);

        _units.Add(unit.UniqId, animator);
      }
    }

    public void InitUnit(Unit unit, Hex hex)
    {
      var go = Instantiate(UnitPrefab);
      go.transform.SetParent(ObjectsRoot);

      var animator = go.GetComponent<UnitView>();

      animator.InitAndAnimate(hex, unit);
      _units.Add(unit.UniqId, animator);
    }

    public void SetupUnitsReplayer()
    {
      foreach (var cell in DynamycMap.Cells)
      {
        if (!DynamycMap.IsUnitOnCell(cell))
          continue;

        Debug.Log("SetupUnits()");

        var go = Instantiate(UnitPrefab);
        go.transform.SetParent(ObjectsRoot);

        var animator = go.GetComponent<UnitView>();

        var unit = DynamycMap.GetUnitOnCell(cell);

        animator.InitReplayerUnit(cell.Hex, unit);
        _units.Add(unit.UniqId, animator);
      }
    }

    /// <summary>
    /// Staggers the entrances: the nth matching unit (counting from 0) is initialised and
    /// registered after n × 0.2 s, so the third appears at 0.4 s. The count is returned at once,
    /// before those views are in _units.
    /// </summary>
    public int SetupUnits(string ownerId)
    {
      int countUnits = 0;
      foreach (var cell in DynamycMap.Cells)
      {
        if (!DynamycMap.IsUnitOnCell(cell))
          continue;

        var unit = DynamycMap.GetUnitOnCell(cell);
        if (unit.OwnerId.Equals(ownerId))
        {
          Debug.Log("SetupUnits(string ownerId)");
          var go = Instantiate(UnitPrefab);
          go.transform.SetParent(ObjectsRoot);

          var animator = go.GetComponent<UnitView>();
          // Copied into a local so each delayed callback keeps its own cell's hex.
          Hex hex = cell.Hex;
          Waiter.Instance.Wait(countUnits * 2f / 10f, () =>
          {
            animator.InitAndAnimate(hex, unit);
            _units.Add(unit.UniqId, animator);
          });
          countUnits++;
        }
      }
      return countUnits;
    }

    /// <summary>
    /// Places the unit at its current map hex without an entrance animation.
    /// </summary>
    public void SetupSingleUnit(string UniqId)
    {
      Debug.Log("SetupSingleUnit(string UniqId)");

      var go = Instantiate(UnitPrefab);
      go.transform.SetParent(ObjectsRoot);

      var animator = go.GetComponent<UnitView>();

      var unit = DynamycMap.GetUnitByUniqId(UniqId);

      animator.Init(DynamycMap.GetUnitHex(UniqId), unit);
      _units.Add(unit.UniqId, animator);
    }

    /// <summary>
    /// An existing entry with the same name is dropped from the dictionary first. The prefab is the
    /// first in AnimatorPrefabs whose name is contained in animatorName. If none matches, it logs
    /// and returns. The new animator is also recorded in a SinglePlayerRoom.
    /// </summary>
    public void CreateCustomAnimatorOnHex(string animatorName, Hex hex)
    {
      if (_CustomAnimators == null)
        _CustomAnimators = new Dictionary<string, Animator>();

      if (_CustomAnimators.ContainsKey(animatorName))
        _CustomAnimators.Remove(animatorName);


      var prefab = AnimatorPrefabs.FirstOrDefault(x => animatorName.Contains(x.name));

      if (prefab == null)
      {
        GameState.Instance.Logger.LogException(string.Format("Campaign animator {0} does not found", animatorName));
        return;
      }

      var customAnim = Instantiate(prefab);

      customAnim.transform.SetParent(ObjectsRoot);
      customAnim.transform.localPosition = MapViewHelper.HexToWorld(hex, 0);

      var pos = customAnim.transform.localPosition;
      // Depth comes from the hex: for hex (3, 2), z = -1000 - 40 - 3 - 6 = -1049, so each row step
      // changes z by 20 and each column step by 1.
      pos.z = -1000 - 20 * hex.Y - hex.X - 6;
      customAnim.transform.localPosition = pos;

      _CustomAnimators.Add(animatorName, customAnim.GetComponent<Animator>());

      var srm = GameState.Instance.CurrentRoom as SinglePlayerRoom;
      if (srm != null)
      {
        srm.AddCustomAnimator(animatorName, hex);
      }
    }

    /// <summary>
    /// The name must already be registered, otherwise it logs and returns.
    /// </summary>
    public void MoveCustomAnimatorToHex(string animatorName, Hex hex)
    {
      if (_CustomAnimators == null)
      {
        Debug.LogError("_CustomAnimators == null");
        return;
      }

      if (!_CustomAnimators.ContainsKey(animatorName))
      {
        Debug.LogError("No such animator");
        return;
      }

      Vector3 pos = MapViewHelper.HexToWorld(hex, 0);
      Vector3 localPos = _CustomAnimators[animatorName].transform.localPosition;
      // The depth for the target hex is set before the move, here without the extra -6 used at
      // creation; for hex (3, 2) that is -1043.
      localPos.z = -1000 - 20 * hex.Y - hex.X;
      _CustomAnimators[animatorName].transform.localPosition = localPos;
      // The tween runs to HexToWorld's position, including its z, over 0.3 s, so the completion
      // callback writes the depth formula back.
      _CustomAnimators[animatorName].transform.DOLocalMove(pos, 0.3f).OnUpdate(() => { }).OnComplete(() =>
      {
        Vector3 localPos2 = _CustomAnimators[animatorName].transform.localPosition;
        localPos2.z = -1000 - 20 * hex.Y - hex.X;
        _CustomAnimators[animatorName].transform.localPosition = localPos2;
      });

    }

    public void UpdateBases()
    {
      foreach (var unitAnimator in _units.Values)
        unitAnimator.UpdateBase();
    }

    /// <summary>
    /// A null hex is logged and skipped; otherwise the text starts at the hex's world position
    /// after the given delay.
    /// </summary>
    public void MakeFlyText(int value, Hex hex, ImageTypeE type, float delay,bool myMoral=false)
    {
      if (hex == null)
      {
        Debug.LogError("MakeFlyText: hex==null");
        return;
      }
      var go = Instantiate(FlyTextPrefab);
      go.transform.SetParent(FlyTextRoot);

      var fly = go.GetComponent<FlyTextController>();

      var pos = HexToWorld(hex, 0);
      fly.StartFly(pos, value, type, delay, myMoral);
    }

    /// <summary>
    /// Destroys the view objects but leaves their entries in _units.
    /// </summary>
    public void ClearGameObjects()
    {
      foreach (var unitViewController in _units.Values)
        Destroy(unitViewController.gameObject);
    }

    /// <summary>
    /// Dead or unknown units are skipped. The camera tweens over 1 second, keeping its own z, and
    /// it zooms to MapViewController's MinZoom when asked.
    /// </summary>
    public void MoveCameraToUnit(string unitId, bool withOffset, bool withZoom)
    {
      var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(unitId);
      if (unit == null || !unit.IsLive)
        return;
      var pos = HexToWorld(GameState.Instance.DynamycMap.GetUnitHex(unitId), 0);
      var offsetX = 0;
      var offsetY = 0;
      if (withOffset && _units.ContainsKey(unitId))
      {
        var unitAnimator =_units[unitId];
        // An offset is applied only when the unit has a view; for example, a unit facing direction
        // 4 puts the camera at x - 150, y + 120, and direction 1 at x + 200, y + 120.
        offsetX = !withOffset ? 0 : unitAnimator.CurrentDirection >= 3 ? -150 : 200;
        offsetY = !withOffset ? 0 : 120;
      }
      UiCam.transform.DOMove(new Vector3(pos.x + offsetX, pos.y + offsetY, UiCam.transform.position.z), 1);

      if (withZoom)
      {
        UiCam.DOOrthoSize(MapViewController.I.MinZoom, 1);
      }
    }

    public void SaveCameraPosition()
    {
      _cameraOrthoSize = UiCam.orthographicSize;
      _cameraPosition = UiCam.transform.position;
    }

    /// <summary>
    /// Tweens back over 1 second to the last saved x, y and ortho size, keeping the camera's
    /// current z.
    /// </summary>
    public void BackCameraPosition()
    {
      UiCam.transform.DOMove(new Vector3(_cameraPosition.x, _cameraPosition.y, UiCam.transform.position.z), 1);
      UiCam.DOOrthoSize(_cameraOrthoSize, 1);
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unregistered name, as does GetCustomAnimator.
    /// </summary>
    public GameObject GetCustomAnimatorGameObject(string unit)
    {
      return _CustomAnimators[unit].gameObject;
    }

    public Animator GetCustomAnimator(string unit)
    {
      return _CustomAnimators[unit];
    }

    /// <summary>
    /// With offset, the camera goes to the hex plus a fixed (200, 150).
    /// </summary>
    public void MoveCameraToHex(Hex hex, bool withOffset, bool withZoom)
    {
      var pos = HexToWorld(hex, 0);
      var offsetX = !withOffset ? 0 : 200;
      var offsetY = !withOffset ? 0 : 150;

      UiCam.transform.DOMove(new Vector3(pos.x + offsetX, pos.y + offsetY, UiCam.transform.position.z), 1);

      if (withZoom)
      {
        UiCam.DOOrthoSize(MapViewController.I.MinZoom, 1);
      }
    }

    /// <summary>
    /// The name must be registered; the object is destroyed and also removed from a
    /// SinglePlayerRoom.
    /// </summary>
    public void RemoveCustomAnimator(string s)
    {
      Destroy(_CustomAnimators[s].gameObject);
      _CustomAnimators.Remove(s);

      var srm = GameState.Instance.CurrentRoom as SinglePlayerRoom;
      if (srm != null)
      {
        srm.RemoveCustomAnimator(s);
      }
    }

    /// <summary>
    /// Removes the view at once, bypassing the deferred _unitsToDelete path; the id must have a
    /// view.
    /// </summary>
    public void RemoveUnitFromMap(string unitData)
    {
      Destroy(_units[unitData].gameObject);
      _units.Remove(unitData);
    }

    /// <summary>
    /// UnitDamageOnHexes is passed to the map controller as the callback for the smoke.
    /// </summary>
    public void ShowSmoke(List<Hex> hexes, Hex hex)
    {
      MapViewController.I.ShowSmoke(hexes, hex, UnitDamageOnHexes);
    }

    /// <summary>
    /// Every unit standing on one of the hexes gets instant damage; each such unit must have a
    /// view.
    /// </summary>
    public void UnitDamageOnHexes(List<Hex> hexes)
    {
      foreach (var hex in hexes)
      {
        if (GameState.Instance.DynamycMap.IsUnitOnHex(hex))
          _units[GameState.Instance.DynamycMap.GetUnitOnHex(hex).UniqId].DoInstantDamage();
      }
    }
  }
}
