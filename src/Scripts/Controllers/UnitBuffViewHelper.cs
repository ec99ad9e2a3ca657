 /*
  * Keeps a column of buff icons beside a unit in step with its buffs. Each buff id gets a sprite
  * object under Parent that tweens from a fixed start point into a slot; the slot index is the
  * number of icons already shown. Deleting slides an icon 50 units right, destroys it, then moves
  * the rest back into slots 0, 1, 2. CheckBuffList adds missing ids and deletes ids absent from
  * its list.
  */
 using Assets.Logic.LogicBushido.BuffView;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Tools;
using System;
namespace Assets.Scripts.Controllers
{
    public class UnitBuffViewHelper : MonoBehaviour
    {
        public GameObject Parent;
        /// <summary>
        /// Local slot positions, filled once in Awake by InitPositionPool.
        /// </summary>
        List<Vector3> _positionPool;
        const int INITIAL_EFFECT_COUNT = 8;
        /// <summary>
        /// Active icons by buff id; its Count is the next free slot index.
        /// </summary>
        Dictionary<string, GameObject> _buffToPosition;
        float _animationTime = 1f;

        string _buffTexturePath;

        /// <summary>
        /// Sprites cached per BuffViewType name, so each type's asset is fetched once.
        /// </summary>
        Dictionary<string, Sprite> buffSprites;

        void InitPositionPool()
        {
            // Eight slots are prepared; more simultaneous buffs than that are not shown.
            for (int i = 0; i < INITIAL_EFFECT_COUNT; i++)
            {
                //изначально отбой до края юнита на 56px & Ширина каждого более менее 40px
                var defaultX = 56f; 
                // Slot i sits at y = -30 + 40i: slot 0 is at (56, -30) and slot 7 at (56, 250).
                _positionPool.Add(new Vector3(defaultX, -30 + i * 40));
            }
        }

        private void Awake()
        {
            _buffTexturePath = "Units/Icons/";
            if (buffSprites == null)
                buffSprites = new Dictionary<string, Sprite>();

            _positionPool = new List<Vector3>();
            _buffToPosition = new Dictionary<string, GameObject>();
            InitPositionPool();
        }

        public void AddNewEffect(BuffViewData Data)
        {
            
            if (_buffToPosition.ContainsKey(Data.Id))
                return;

            // With three icons shown, the new one gets slot 3 at (56, 90). A ninth buff is dropped
            // rather than queued, but a later CheckBuffList will try it again.
            int mId = _buffToPosition.Count;
            if (mId >= _positionPool.Count)
                return;
            var buffObj = GetBuffGO(Data);
            buffObj.transform.DOLocalMove(_positionPool[mId], _animationTime);
            _buffToPosition.Add(Data.Id, buffObj);
        }

        public void DeleteEffect(BuffViewData Data)
        {
            DeleteEffect(Data.Id);
        }

        public void DeleteEffect(string DataId)
        {
            if (!_buffToPosition.ContainsKey(DataId))
                return;

            var objToDestroy = _buffToPosition[DataId];
            // The id is removed before the tween, so a second delete does nothing and the slot
            // count drops at once.
            _buffToPosition.Remove(DataId);

            objToDestroy.transform.DOLocalMoveX(objToDestroy.transform.localPosition.x + 50, _animationTime)
                .OnComplete(() =>
                {
                    Destroy(objToDestroy);
                    // Repacking waits until the icon is destroyed; the remaining icons get slots
                    // in dictionary enumeration order.
                    MoveAllBuff();
                });
          
            objToDestroy.GetComponent<Image>().DOFade(0.5f, _animationTime);
        }

        public void DeleteAll()
        {
            List<string> lst = new List<string>();
            // Keys are copied because DeleteEffect removes entries, and changing a dictionary
            // while enumerating it throws.
            lst = _buffToPosition.Keys.ToList();

            foreach (var buffId in lst)
            {
                DeleteEffect(buffId);
            }
        }

        public void CheckBuffList(List<BuffViewData> Datas)
        {
            foreach (var data in Datas)
            {
                if (!_buffToPosition.ContainsKey(data.Id))
                {
                    AddNewEffect(data);
                }
            }
            // Stale ids are gathered first and deleted after the loop for the same reason.
            List<string> lst = new List<string>();
            foreach (var id in _buffToPosition.Keys)
            {
                if (!Datas.Any(x => x.Id.Equals(id)))
                {
                    lst.Add(id);
                }
            }
            foreach (var id in lst)
            {
                DeleteEffect(id);
            }

        }

        void MoveAllBuff()
        {
            int movedId = 0;
            foreach (var buffData in _buffToPosition)
            {
                buffData.Value.transform.DOLocalMove(_positionPool[movedId], _animationTime);
                movedId++;
            }
        }

        GameObject GetBuffGO(BuffViewData Data)
        {
            Sprite sprite;
            if (!buffSprites.Any(x=>x.Key.Contains(Data.BuffViewType.ToString())))
            {
                sprite = BushidoAssetManager.Instance.GetSprite(Data.BuffViewType.ToString());
                if (sprite != null)
                    buffSprites.Add(Data.BuffViewType.ToString(), sprite);
            }


            GameObject spriteGO = new GameObject();
            spriteGO.transform.SetParent(Parent.transform);
            SpriteRenderer rend = spriteGO.AddComponent<SpriteRenderer>();
            rend.sprite = buffSprites[Data.BuffViewType.ToString()];
            // Every icon spawns at (73, 190), and AddNewEffect tweens it into its slot.
            spriteGO.transform.localPosition = new Vector3(73f, 190f);
            return spriteGO;
        }
    }
}
