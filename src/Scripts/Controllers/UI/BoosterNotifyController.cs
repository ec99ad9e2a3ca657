/*
 * Shows this object only while the player's inventory holds at least one booster or chest. The
 * check runs once at Start and again on every OnAnyCollectionUpdate event. While refreshing, any
 * chest that a rating level group references opens the new-season window once for this component's
 * lifetime. Each such chest also has its RatingShow field saved as false.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI
{
    public class BoosterNotifyController : MonoBehaviour
    {       
        private bool _newSeasonShown;

        void Start ()
        {
            GameEventHolder.Instance.OnAnyCollectionUpdate += Refresh;
            Refresh();
        }

        void OnDestroy()
        {
            GameEventHolder.Instance.OnAnyCollectionUpdate -= Refresh;
        }

        void Refresh()
        {            
            // This uses Unity's overloaded null check, which is true for a destroyed object. The
            // handler unsubscribes, but the rest of the method still runs.
            if(this.gameObject == null)
            {
                GameEventHolder.Instance.OnAnyCollectionUpdate -= Refresh;
            }
            if (Game.I.Me.Inventory.Boosters.Count > 0 || Game.I.Me.Inventory.Chests.Count > 0)
            {
                this.gameObject.SetActive(true);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
            foreach (var chestStaticId in Game.I.Me.Inventory.Chests.Values)
            {
                // The first chest in the inventory that belongs to a level group opens the new-season
                // window once; each such chest saves its RatingShow flag as false.
                if (Game.I.RatingConfig.LevelsGroup.Any(x => x.ChestId.Equals(chestStaticId))) //Если этот сундук используется в группе уровней
                {
                    if (!_newSeasonShown)
                    {
                        WindowManager.Instance.Load(WindowManager.WindowName.NewSeason, null);
                        NewSeasonWindowController.I.Show();
                        _newSeasonShown = true;
                    }
                    // This save repeats for every matching chest on every refresh, even after the
                    // window has been shown.
                    Service.Instance.DataBase.SaveField("RatingShow", chestStaticId, false);
                }
            }            
        }
    }
}
