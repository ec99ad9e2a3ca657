/*
 * Places a config map object, looked up by name, onto a hex through the map view controller and
 * finishes at once.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationCreateMapObject : IAnimation
    {
        private Hex _objHex;
        private string _name;
        public AnimationCreateMapObject(string name, Hex hex)
        {
            _name = name;
            _objHex = hex;
        }

        public void Play(AnimationViewController controller)
        {
            // The name is resolved only at play time.
            var mapObj = Game.I.Config.GetMapObjectByName(_name);
            MapViewController.I.InstantiateMapObject(mapObj, _objHex);
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
