/*
 * Plays the rays animation on request; the instance that last ran Awake is reachable through the
 * static Instance.
 */
using UnityEngine;
using DG.Tweening;

namespace Assets.Scripts.Controllers.UI
{
    public class PlayCardRaysController : MonoBehaviour
    {
        public Animator Rays;
        public static PlayCardRaysController Instance;

        // Use this for initialization
        void Awake ()
        {
            Instance = this;
        }

        public void ShowAnimation()
        {
            // Starts the "PlayRayes" state on the Rays animator.
            Rays.Play( "PlayRayes" );
        }
    }
}
