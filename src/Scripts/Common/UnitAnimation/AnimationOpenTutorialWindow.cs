/*
 * Spawns a copy of the template held in CharInfoController.I.Temp and opens it as a tutorial
 * window with the given type, data, text and image. The step waits until that copy is gone.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using UnityEngine;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationOpenTutorialWindow : IAnimation
    {
        TutorialWindowType type;
        object data;
        string text;
        string image;
        GameObject temp;

        public AnimationOpenTutorialWindow(TutorialWindowType type, object data,  string text,  string image)
        {
            this.type = type;
            this.data = data;
            this.text = text;
            this.image = image;
        }
        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            temp = Object.Instantiate(CharInfoController.I.Temp);            
            temp.GetComponent<TutorialWindowController>().Open(type, data,  text,  image);
        }
        public bool IsComplete()
        {
            // Unity's overloaded equality makes a destroyed object compare equal to null, so the
            // step completes once the spawned window is destroyed.
            return temp == null;
        }
        #endregion
    }
}
