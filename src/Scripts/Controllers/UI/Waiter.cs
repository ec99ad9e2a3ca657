/*
 * Instance creates a GameObject named Waiter on first use. Wait starts a coroutine on it that
 * calls the action after the given number of seconds.
 */
using System.Collections;
using UnityEngine;
using System;
namespace Assets.Scripts.Controllers.UI
{
    public class Waiter : MonoBehaviour
    {
        private static Waiter _instance=null;

        public static Waiter Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject obj = new GameObject("Waiter");
                    _instance = obj.AddComponent<Waiter>();
                }
                return _instance;
            }
        }

        public void Wait(float Seconds, Action action)
        {
            StartCoroutine(DoWait(Seconds,action));

        }

        private IEnumerator DoWait(float duration,Action action)
        {

            // WaitForSeconds uses scaled time, so a time scale of 0 holds the action back.
            yield return new WaitForSeconds(duration);
            if (action != null) action();
          
        }
    }
}
