/*
 * Cycles the Target Image through the Sprites array at Framerate frames per second. Timing uses
 * real time since startup, so playback does not follow the game's time scale.
 */
using UnityEngine;
using Assets.Scripts.Core;
using UnityEngine.UI;

namespace Assets.Scripts.Tools
{
	public class SpriteAnimator : MonoBehaviour
	{
		public float Framerate;
		public Image Target;
		public Sprite[] Sprites;

		private float _delta;
		private float _lastTime;
		private int _index;

		private void Start ()
		{
			// A zero or negative Framerate falls back to one frame per second rather than dividing
			// by zero.
			_delta = Framerate > 0 ? 1 / Framerate : 1;
			_lastTime = 0;
			_index = 0;
		}

		private void Update ()
		{
			if (Time.realtimeSinceStartup - _lastTime < _delta)
			{
				return;
			}

			_delta = Framerate > 0 ? 1 / Framerate : 1;
			_lastTime = Time.realtimeSinceStartup;

			Target.sprite = Sprites[_index];

			_index++;
			// Wraps back to the first sprite, so the animation loops forever.
			if (_index == Sprites.Length)
			{
				_index = 0;
			}
		}
	}
}
