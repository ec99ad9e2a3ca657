/*
 * Counts TimeLeft down each frame and writes the rounded-up seconds into the Text on the same
 * object. Once the time drops below zero, Stop fires the subscribed callbacks once and drops them.
 * Init sets the time and Run starts the countdown, and Start runs it on its own when TimeLeft is
 * already positive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tools
{
    public class UITimer : MonoBehaviour
    {
        private Text _text;
        private bool _isStarted;
        public float TimeLeft;

        private Action _callback;

        private void Awake()
        {
            _text = GetComponent<Text>();
        }

        private void Start()
        {
            if (TimeLeft > 0)
            {
                Run();
            }
        }

        private void Update()
        {
            if (!_isStarted)
            {
                return;
            }
            TimeLeft = TimeLeft - Time.deltaTime;
            // CeilToInt shows 2.3 s as "3", and 0 during the last fraction of a second; at -0.2 it
            // also shows "0" before Stop.
            _text.text = Mathf.CeilToInt(TimeLeft).ToString();
            if (TimeLeft < 0)
            {
                Stop();
            }
        }

        public void Init(float seconds)
        {
            TimeLeft = seconds;
        }

        public void Run()
        {
            // Run needs Awake to have found a Text; without one the timer never starts.
            if (_text == null)
            {
                return;
            }
            _isStarted = true;
        }

        public void Subscribe(Action action)
        {
            _callback += action;
        }

        public void Stop()
        {
            _isStarted = false;
            // Callbacks run once and are then cleared, so each Subscribe covers a single
            // countdown.
            if (_callback != null)
            {
                _callback();
                _callback = null;
            }
        }

        public void Clear()
        {
            _isStarted = false;
            _callback = null;
            TimeLeft = 0;
        }
    }
}
