/*
 * Wraps one Unity AudioSource per game object that plays clips fetched by name from
 * AudioController, sorted by an AudioType that decides looping and how volume is worked out. One
 * of the Init overloads must run first: it adds the AudioSource, sets looping and registers the
 * instance in a static per-type registry shared by all instances. Play picks a clip, works out the
 * volume from camera zoom, stereo position and the player's music or sound setting, then starts
 * playback. While the sound plays, FixedUpdate repeats that volume step so effects follow the
 * camera. CheckMusic and CheckSound restart the looping sources of the matching types through the
 * registry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Core;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI
{
    public class GameAudioSourceController : MonoBehaviour
    {
        /// <summary>
        /// Shared by every instance and kept for the whole run; entries are only dropped when
        /// CheckMusic or CheckSound prune destroyed controllers, which Unity's overloaded equality
        /// reports as null.
        /// </summary>
        public static Dictionary<AudioType, List<GameAudioSourceController>> _clipsByType = new Dictionary<AudioType, List<GameAudioSourceController>>();

        private bool _isInit;
        private AudioType _audioType;
        private AudioSource _aso;
        private List<AudioClip> _clips;

        /// <summary>
        /// When AudioController does not exist yet, it returns itself with no AudioSource and a
        /// null clip list, so Play and PlayRandom then do nothing. If the named clip is missing it
        /// returns null before registering or adding an AudioSource.
        /// </summary>
        public GameAudioSourceController Init(string clipName, AudioType audioType)
        {
            if (AudioController.I == null)
            {
                return this;
            }

            _clips = new List<AudioClip>();

            var clip = AudioController.I.GetAudioClip(clipName);
            if (clip != null)
            {
                _isInit = true;
            }
            else
            {
                GameState.Instance.Logger.Log("ERROR", "Audio clip does not found");
                return null;
            }

            if (!_clipsByType.ContainsKey(audioType))
            {
                _clipsByType[audioType] = new List<GameAudioSourceController>();
            }
            _clipsByType[audioType].Add(this);
            _audioType = audioType;

            _aso = gameObject.AddComponent<AudioSource>();
            _aso.playOnAwake = false;
            _clips.Add(clip);

            // Only the three loop types repeat; the "Once" types play a single time.
            switch (_audioType)
            {
                case AudioType.BackGroundLoop:
                case AudioType.EffectLoop:
                case AudioType.BackGroundLoopNoChangeVolume:
                    _aso.loop = true;
                    break;
            }

            return this;
        }

        /// <summary>
        /// Sets up the same way as the overload above but starts with an empty clip list, so clips
        /// must come later through AddSound or Play(string).
        /// </summary>
        public GameAudioSourceController Init(AudioType audioType)
        {
            if (AudioController.I == null)
            {
                return this;
            }

            _clips = new List<AudioClip>();
            _isInit = true;

            if (!_clipsByType.ContainsKey(audioType))
            {
                _clipsByType[audioType] = new List<GameAudioSourceController>();
            }
            _clipsByType[audioType].Add(this);
            _audioType = audioType;

            _aso = gameObject.AddComponent<AudioSource>();
            _aso.playOnAwake = false;

            switch (_audioType)
            {
                case AudioType.BackGroundLoop:
                case AudioType.EffectLoop:
                case AudioType.BackGroundLoopNoChangeVolume:
                    _aso.loop = true;
                    break;
            }

            return this;
        }

        /// <summary>
        /// Appends a found clip to the list PlayRandom and Play draw from; a missing clip returns
        /// null and leaves the list unchanged.
        /// </summary>
        public AudioClip AddSound(string clipName)
        {
            if (AudioController.I == null)
            {
                return null;
            }

            var clip = AudioController.I.GetAudioClip(clipName);
            if (clip != null)
            {
                _clips.Add(clip);
            }
            return clip;
        }

        public void PlayRandom()
        {
            if (_clips == null || _clips.Count == 0)
            {
                return;
            }

            // Random.Range with integer bounds leaves out the upper bound, so with 3 clips it
            // picks index 0, 1 or 2.
            Play(_clips[UnityEngine.Random.Range(0, _clips.Count)]);
        }

        /// <summary>
        /// Returns at once in silent mode. With no argument it plays the first clip in the list,
        /// which is how CheckMusic and CheckSound restart sources. A failure in the volume step is
        /// only logged, so the sound still plays.
        /// </summary>
        public void Play(AudioClip clip = null)
        {
            if (MenuController.I != null && MenuController.I.SilentModeInit)
            {
                return;
            }

            if (clip == null)
            {
                if (_clips == null || _clips.Count == 0)
                {
                    return;
                }

                _aso.clip = _clips[0];
            }
            else
            {
                _aso.clip = clip;    
            }

            try
            {
                CheckVolume();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
            PlaySound();
        }

        private void PlaySound()
        {
            try
            {
                // Setting the flag here lets FixedUpdate start updating the volume even on
                // instances whose Init did not set it.
                _isInit = true;
                _aso.Play();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public void Stop()
        {
            _aso.Stop();
        }

        /// <summary>
        /// Runs each physics step while the source plays, so an effect's pan and volume track the
        /// camera as it moves or zooms.
        /// </summary>
        private void FixedUpdate()
        {
            try
            {
                if (!_isInit)
                {
                    return;
                }

                if (!_aso.isPlaying)
                {
                    return;
                }

                if (CheckVolume())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        /// <summary>
        /// First sets a base volume from camera zoom, then scales it by the player setting out of
        /// 100. Example for an effect: orthographicSize 600 gives 300/600 = 0.5, and a SoundVolume
        /// of 50 gives 0.25. If the object sits 1000 units right of the camera, distance.x is -1000
        /// and panStereo is 0.5, toward the right. Returns true, skipping the setting step, when an
        /// effect finds no main camera.
        /// </summary>
        private bool CheckVolume()
        {
            switch (_audioType)
            {
                case AudioType.EffectOnce:
                case AudioType.EffectLoop:
                    if (Camera.main == null)
                    {
                        return true;
                    }

                    var distance = (Vector2)Camera.main.transform.position - (Vector2)gameObject.transform.position;

                    _aso.panStereo = -distance.x / 2000;
                    _aso.volume = 300f / Camera.main.orthographicSize;
                    break;
                case AudioType.BackGroundOnce:
                case AudioType.BackGroundLoop:
                    // Without a main camera the base volume is 1 before the music setting applies.
                    _aso.volume = Camera.main != null ? 300f / Camera.main.orthographicSize : 1f;
                    break;
            }


            switch (_audioType)
            {
                case AudioType.BackGroundLoopNoChangeVolume:
                    // This type ignores zoom and its earlier volume, so it follows only the music
                    // setting, for example 80 gives 0.8.
                    _aso.volume = 1f * Assets.Logic.LogicBushido.Data.Game.I.Settings.MusicVolume / 100f;
                    break;
                case AudioType.BackGroundOnce:
                case AudioType.BackGroundLoop:
                    _aso.volume = 1f * _aso.volume * Assets.Logic.LogicBushido.Data.Game.I.Settings.MusicVolume / 100f;
                    break;
                case AudioType.EffectOnce:
                case AudioType.EffectLoop:
                    _aso.volume = 1f * _aso.volume * Assets.Logic.LogicBushido.Data.Game.I.Settings.SoundVolume / 100f;
                    break;
            }

            return false;
        }

        /// <summary>
        /// Drops destroyed entries for every type, then restarts each background loop from its
        /// first clip so the current music setting is applied again.
        /// </summary>
        public static void CheckMusic()
        {
            var types = _clipsByType.Select(x => x.Key).ToList();
            types.ForEach(x =>
            {
                _clipsByType[x].RemoveAll(v => v == null);
            });

            var sources = _clipsByType.Where(x => x.Key == AudioType.BackGroundLoop || x.Key == AudioType.BackGroundLoopNoChangeVolume).Select(x => x.Value).ToList();
            sources.ForEach(x => x.ForEach(k =>
            {
                Debug.Log(k);
                k.Play();
            }));
        }
        /// <summary>
        /// Same pruning as CheckMusic, then restarts only looping effects so the sound setting is
        /// applied again.
        /// </summary>
        public static void CheckSound()
        {
            var types = _clipsByType.Select(x => x.Key).ToList();
            types.ForEach(x =>
            {
                _clipsByType[x].RemoveAll(v => v == null);
            });

            var sources = _clipsByType.Where(x => x.Key == AudioType.EffectLoop).Select(x => x.Value).ToList();
            sources.ForEach(x => x.ForEach(k =>
            {
                k.Play();
            }));
        }

        /// <summary>
        /// Looks up a clip already in the list by its asset name and loads it through AddSound when
        /// it is not there, so later calls with the same name reuse the cached clip.
        /// </summary>
        public void Play(string name)
        {
            if (_clips == null)
            {
                return;
            }

            var clip = _clips.FirstOrDefault(x => x.name.Equals(name));

            if (clip == null)
            {
                clip = AddSound(name);
            }

            if (clip != null)
            {
                Play(clip);
            }
        }
    }   
}
