/*
 * Measures elapsed time in whole seconds of truncated Unix time. IsFinished becomes true only
 * after strictly more than the given seconds, so a 5-second timer finishes at 6.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Tools
{
    public class HelperTimer
    {
        int _second;
        int _start;
        public HelperTimer(int second)
        {
            _second = second;
            _start = (int)DateTime.UtcNow.Subtract(new DateTime(1970,1,1)).TotalSeconds;
        }

        public bool IsFinished()
        {
            var now = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
            return now - _start > _second;
        }
    }
}
