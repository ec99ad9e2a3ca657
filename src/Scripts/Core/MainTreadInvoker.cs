/*
 * Holds one action and runs it on the next Update, so the work happens inside Unity's frame loop.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Core
{
	public class MainTreadInvoker : MonoBehaviour
	{
		public static MainTreadInvoker I { get; private set; }
		
		private System.Action _action;
		private bool _do;
		
		public void Invoke(System.Action action)
		{
			// Only the latest action is kept, so a second Invoke before the next Update replaces
			// the first.
			_action = action;
			_do = true;
		}
		
		private void Update()
		{
			if (_do)
			{
				_do = false;
				_action.Invoke();
			}
		}
		
		private void Awake()
		{
			I = this;
		}
	}
}
