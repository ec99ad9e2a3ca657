/*
 * Once every UpdateInterval seconds of real time, writes the mean of per-frame FPS samples and the
 * Mono heap and used sizes to FpsLabel. Update measures each frame against realtimeSinceStartup,
 * adds 1/delta to a running sum and counts frames. At the end of each interval it shows the mean
 * and resets the sums.
 */
namespace Assets.Scripts.Tools
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Class for calculating and displaying real-time FPS.
    /// </summary>
    public class UiFps : MonoBehaviour
    {
        private const float UpdateInterval = 1.0f;
        public Text FpsLabel;
        private float _accum;
        private float _frames;
        private float _timeLeft;
        private float _fps;
        private float _lastSample;
        private float _maxFps;
        private float _minFps = 60.0f;

        /// <summary>
        /// Initializes the timer and FpsLabel
        /// </summary>
        public void Start()
        {
            _timeLeft = UpdateInterval;
            _lastSample = Time.realtimeSinceStartup;
            if (this.FpsLabel != null)
            {
                this.FpsLabel.text = string.Empty;
            }
        }

        /// <summary>
        /// Called once per frame
        /// </summary>
        public void Update()
        {
            var timeNow = Time.realtimeSinceStartup;
            // Real time is used, so changes to timeScale don't skew the reading.
            var deltaTime = timeNow - _lastSample;
            _lastSample = timeNow;
            _timeLeft -= deltaTime;

            // Per-frame rates are averaged, rather than frames divided by elapsed time: frames of
            // 10 ms and 30 ms give (100+33.3)/2 = 66.7, not 50.
            var fps = 1/deltaTime;
            _accum += fps;
            _minFps = Mathf.Min(_minFps, fps);
            _maxFps = Mathf.Max(_maxFps, fps);
            _frames++;

            // Interval ended - update GUI text and start new interval
            if (_timeLeft <= 0.0)
            {
                // display one fractional digit (f1 format)
                _fps = _accum/_frames;
                if (this.FpsLabel != null)
                {
                    // Dividing by 1048576 turns bytes into whole megabytes, because the division
                    // is done on integers before formatting.
                    var appendstring = "; Mono (heap/used mb): " + (Profiler.GetMonoHeapSize()/1048576u).ToString("f1") + "/"
                                       + (Profiler.GetMonoUsedSize()/1048576u).ToString("f1");
                    this.FpsLabel.text = "fps: " + string.Format("{0}", _fps.ToString("f1")) + appendstring;
                }

                _timeLeft = UpdateInterval;
                _accum = 0.0f;
                _frames = 0;
                _minFps = 60.0f;
                _maxFps = 0.0f;
            }
        }
    }
}
