namespace Assets.Scripts.Controllers.UI
{
    /// <summary>
    /// How a GameAudioSourceController plays: effects follow the camera and the sound setting,
    /// background tracks the music setting; the Loop kinds repeat.
    /// </summary>
    public enum AudioType
    {
        EffectOnce,
        EffectLoop,
        BackGroundOnce,
        BackGroundLoop,
        BackGroundLoopNoChangeVolume
    }
}
