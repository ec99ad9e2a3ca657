/*
 * Switches the dynamic map's static data to a map chosen by name and rebuilds the map view.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationReInitToNewMap : IAnimation
    {
        string _mapName;

        public AnimationReInitToNewMap(string mapName)
        {
            _mapName = mapName;
        }

        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            // ReInitStaticMapDataPart takes an index, so the name is turned into a map and then
            // into that map's position in Game.I.Maps.Maps.
            GameState.Instance.DynamycMap.ReInitStaticMapDataPart(Game.I.Maps.Maps.IndexOf(Game.I.Maps.GetMapByName(_mapName)));
            MapViewController.I.InitMap();
        }

        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
