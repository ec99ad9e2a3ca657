/*
 * Plays a named sound through the controller's SoundList and reports complete at once, without
 * waiting for the clip to end.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationPlayAudioClip : IAnimation
    {
        string _audioClipName;

        public AnimationPlayAudioClip(string name)
        {
            _audioClipName = name;
        }

        #region IAnimation implementation
        public bool IsComplete()
        {
            return true;
        }

        public void Play(AnimationViewController controller)
        {
            controller.SoundList.Play(_audioClipName);
        }
        #endregion

    }
}
