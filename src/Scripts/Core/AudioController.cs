using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Core
{
    // класс отвечает за воспроизведение аудио
    public class AudioController : MonoBehaviour
    {
        // обычный звук
        public const string WINDOW_CLOSE = "close_win";

        // звук Replay окна
        public const string MARK = "mark";

        // основной аудио-источник
        public AudioSource Source;
        
        //источник для игры фоновой музыки
        public AudioSource BackMusic;

        // звуковые эффекты для главного меню
        public AudioClip MainMenuSwap;
        public AudioClip MainMenuPointerDown;
        public AudioClip MainMenuPointerUp;

        // словарь звуко-эффектов
        public List<AudioClip> Clips;

        // дополнительный список звуко-эффектов
        public List<AudioClip> Clips2;

        // список звуко-ффекиов
        public List<string> ClipNames;

        // IntroScene theme
        public AudioClip BackgroundThemeMenu;

        // экземпляр синглетона
        private static AudioController _instance;

        /// <summary>
        /// Use I, not a scene reference, so the clip list and the kept-alive object are set up on
        /// first access.
        /// </summary>
        public static AudioController I
        {
            get
            {
                if (_instance == null)
                {
                    // AddComponent runs Awake at once, which has already filled Clips before the
                    // next line loads them again.
                    _instance = new GameObject("AudioController").AddComponent<AudioController>();
                    _instance.Clips = Resources.LoadAll<AudioClip>("Sounds/").ToList();
                    // Keeps the controller and its clips alive across scene loads.
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        public void Awake()
        {
            Clips = Resources.LoadAll<AudioClip>("Sounds/").ToList();
        }

        // метод возвращает звуко-эффект по его имени
        public AudioClip GetAudioClip(string name)
        {
            // Case-sensitive match on the asset name. The first clip wins if names repeat, and the
            // result is null if none match.
            return Clips.FirstOrDefault(x => x.name.Equals(name));
        }

        // эффекты

        public void PlayAudioClip(string name)
        {
         
        }

        public void PlayMainMenuSwap()
        {
        }

        public void PlayMainMenuClick()
        {
        }

        #region background theme

        public void PlayBackMenuMusic()
        {
           
        }

        public void StopBackMusic()
        {
            
        }
        #endregion
    }
}
