/*
 * Asks the view controller to create a named animator on a hex; it finishes as soon as Play
 * returns.
 */
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationAddAnimatorToScene : IAnimation
    {
        string name;
        Hex hex;
        public AnimationAddAnimatorToScene(string name, Hex hex)
        {
            this.name = name;
            this.hex = hex;
        }
        public void Play(AnimationViewController controller)
        {
            controller.CreateCustomAnimatorOnHex(name, hex);
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
