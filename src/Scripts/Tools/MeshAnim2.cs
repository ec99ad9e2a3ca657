/*
 * Plays a frame animation by showing one child object at a time; each frame is a child index in
 * one of three lists, for the in, loop and out phases. Update advances at most one frame per
 * TimeBetweenKeys of real time. It hides the current child, steps the phase index, handles the end
 * of a list according to Type, and fires callbacks registered for that frame position. It then
 * shows the new child and points Painter at its MeshRenderer. Init must run first to create the
 * event maps and push Painter's properties into every child; Play then starts from the in phase.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.EventSystems;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Tools
{
    public class MeshAnim2 : MonoBehaviour, IEventSystemHandler
    {
        public enum AnimationStateE
        {
            In,
            Loop,
            Out
        }

        /// <summary>
        /// OneShotIn plays InList once. InOutInfinity alternates InList and OutList forever.
        /// InLoopOut plays InList, repeats LoopList until Stop, then plays OutList once.
        /// </summary>
        public enum AnimationTypeE
        {
            OneShotIn,
            InOutInfinity,
            InLoopOut
        }

        /// <summary>
        /// Seconds of real time between frames. Time.realtimeSinceStartup ignores Time.timeScale,
        /// so a zero time scale does not pause this animation.
        /// </summary>
        public float TimeBetweenKeys;
        private float _lastAnimTime = 0;
        /// <summary>
        /// Index of the child now shown; it starts at 0, matching the child Init leaves active.
        /// </summary>
        private int _childN;
        public bool IsPlaying = false;
        public MeshMaskedRenderer2 Painter;
        public delegate void OnAnimFinishedDelegate();
        public OnAnimFinishedDelegate OnAnimFinishedEvent;
        /// <summary>
        /// Number of ticks to skip before frames advance; each skipped tick still waits
        /// TimeBetweenKeys.
        /// </summary>
        public int WaitFrames = 0;
        public delegate void OnAnimationFrameDelegate();
        /// <summary>
        /// Callbacks keyed by position within a phase's list, not by child index. Several at one
        /// position run in the order they were added.
        /// </summary>
        public Dictionary<int, List<OnAnimationFrameDelegate>> InFrameEvents; 
        public Dictionary<int, List<OnAnimationFrameDelegate>> LoopFrameEvents;
        public Dictionary<int, List<OnAnimationFrameDelegate>> OutFrameEvents;

        /// <summary>
        /// Creates any missing map first, so it works before Init; Init, however, replaces all
        /// three maps and drops earlier registrations.
        /// </summary>
        public void AddEventToFrame(AnimationStateE state,int frameId, OnAnimationFrameDelegate func)
        {
            if (InFrameEvents == null)
            {
                InFrameEvents = new Dictionary<int, List<OnAnimationFrameDelegate>>();
            }
            if (OutFrameEvents == null)
            {
                OutFrameEvents = new Dictionary<int, List<OnAnimationFrameDelegate>>();
            }
            if (LoopFrameEvents == null)
            {
                LoopFrameEvents = new Dictionary<int, List<OnAnimationFrameDelegate>>();
            }


            switch (state)
            {
                case AnimationStateE.In:
                    if (!InFrameEvents.ContainsKey(frameId))
                    {
                        InFrameEvents.Add(frameId, new List<OnAnimationFrameDelegate>());
                    }
                    InFrameEvents[frameId].Add(func);
                    break;
                case AnimationStateE.Loop:
                    if (!LoopFrameEvents.ContainsKey(frameId))
                    {
                        LoopFrameEvents.Add(frameId, new List<OnAnimationFrameDelegate>());
                    }
                    LoopFrameEvents[frameId].Add(func);
                    break;
                case AnimationStateE.Out:
                    if (!OutFrameEvents.ContainsKey(frameId))
                    {
                        OutFrameEvents.Add(frameId, new List<OnAnimationFrameDelegate>());
                    }
                    OutFrameEvents[frameId].Add(func);
                    break;
            }


        }

        public void Play()
        {
            IsPlaying = true;
            // Starts at -1 so the first tick's increment lands on InList[0]; WaitFrames and the
            // frame timer are not reset.
            _animIndex = -1;
            _state = AnimationStateE.In;
        }

        public void Stop()
        {
            // In InLoopOut, Stop while looping only moves to the out phase; the next tick shows
            // OutList[0], and a second Stop ends the animation at once.
            if (Type == AnimationTypeE.InLoopOut && _state == AnimationStateE.Loop)
            {
                _state = AnimationStateE.Out;
                _animIndex = -1;
                return;
            }

            IsPlaying = false;

            // Called only when the delegate has a target object; a delegate to a static method has
            // a null Target and is skipped.
            if(OnAnimFinishedEvent != null && OnAnimFinishedEvent.Target != null)
            {
                OnAnimFinishedEvent();
            }
        }

        public AnimationTypeE Type;

        AnimationStateE _state;

        public int[] InList;
        public int[] LoopList;
        public int[] OutList;

        int _animIndex;


        /// <summary>
        /// Example with InLoopOut, InList {0,1}, LoopList {2,3} and OutList {4}: after Play, ticks
        /// show children 0, 1, 2, 3, 2, 3 and so on. Stop moves to Out; the next tick shows 4, and
        /// the one after that hides it and stops.
        /// </summary>
        public void Update()
        {
            if (!IsPlaying) return;

            if ((Time.realtimeSinceStartup - _lastAnimTime) < TimeBetweenKeys)
            {
                return;
            }
            _lastAnimTime = Time.realtimeSinceStartup;

            if (WaitFrames > 0)
            {
                WaitFrames--;
                return;
            }

            // The finishing paths below return before any child is shown, so when OneShotIn or
            // InLoopOut ends, every child is hidden.
            Transform child = transform.GetChild(_childN);
            if (child != null)
            {
                child.gameObject.SetActive(false);
            }

            _animIndex++;
            

            if (_state == AnimationStateE.In)   // input list
            {
                if (_animIndex >= InList.Length)    // if at the end of list
                {
                    // type switcher
                    switch (Type)
                    {
                        case AnimationTypeE.OneShotIn:
                            // end animation
                            Stop();
                            return;

                        // The state blocks below run one after another in the same tick. After
                        // switching here, the Out block immediately shows OutList[0] and fires
                        // the events of Out frame 0.
                        case AnimationTypeE.InOutInfinity:
                            _state = AnimationStateE.Out;
                            _animIndex = 0;
                            break;

                        // Switching to Loop with index 0 lets the Loop block below show
                        // LoopList[0] in this same tick.
                        case AnimationTypeE.InLoopOut:
                            _state = AnimationStateE.Loop;
                            _animIndex = 0;
                            // loop
                            break;
                    }
                }
                else
                {
                    // switch to IN child
                    _childN = InList[_animIndex];
                    // This and the other event lookups need the maps created by Init or
                    // AddEventToFrame before the first tick.
                    if (InFrameEvents.ContainsKey(_animIndex))
                    {
                        foreach (var action in InFrameEvents[_animIndex])
                        {
                            if (action != null)
                            {
                                action();
                            }
                        }
                    }
                }
            }

            if (_state == AnimationStateE.Out)    // output list
            {

                if (_animIndex >= OutList.Length)   // if at the end of list
                {
                    
                    // type switcher
                    switch (Type)
                    {
                        // The In block already ran this tick, so the restart shows InList[0] and
                        // fires the events for In frame 0 right here.
                        case AnimationTypeE.InOutInfinity:
                            // start new animation!
                            _state = AnimationStateE.In;
                            _animIndex = 0;
                            // goto in
                            _childN = InList[_animIndex];
                            if (InFrameEvents.ContainsKey(_animIndex))
                            {
                                foreach (var action in InFrameEvents[_animIndex])
                                {
                                    if (action != null)
                                    {
                                        action();
                                    }
                                }
                            }
                            break;

                        case AnimationTypeE.InLoopOut:
                            // end animation
                            Stop();
                            return;
                    }
                }
                else
                {
                    // switch to OUT child
                    _childN = OutList[_animIndex];

                    if (OutFrameEvents.ContainsKey(_animIndex))
                    {
                        foreach (var action in OutFrameEvents[_animIndex])
                        {
                            if (action != null)
                            {
                                action();
                            }
                        }
                    }
                }
                
            }

            if (_state == AnimationStateE.Loop)    // loop list
            {

                // Loop has no end of its own; the index wraps, so LoopList {2,3} shows 2, 3, 2, 3
                // until Stop moves to Out.
                if (_animIndex >= LoopList.Length)   // if at the end of list
                {
                    _animIndex = 0;
                }

                // switch to LOOP child
                _childN = LoopList[_animIndex];

                if (LoopFrameEvents.ContainsKey(_animIndex))
                {
                    foreach (var action in LoopFrameEvents[_animIndex])
                    {
                        if (action != null)
                        {
                            action();
                        }
                    }
                }
            }

            Transform nextChild = transform.GetChild(_childN);
            nextChild.gameObject.SetActive(true);
            // Painter only gets its target here; Init already pushed its properties to each
            // child's renderer.
            Painter.TargetRenderer = nextChild.GetComponent<MeshRenderer>();
        }

        /// <summary>
        /// Destroys every child object and empties the event lists, dropping references to
        /// registered callbacks.
        /// </summary>
        public void OnDestroy()
        {
            int i;
            for (i = 0; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
            if (InFrameEvents != null)
            {
                foreach (var inFrameEvent in InFrameEvents)
                {
                    inFrameEvent.Value.Clear();
                }
                InFrameEvents.Clear();
            }

            if (OutFrameEvents != null)
            {
                foreach (var outFrameEvent in OutFrameEvents)
                {
                    outFrameEvent.Value.Clear();
                }
                OutFrameEvents.Clear();
            }

            if (LoopFrameEvents != null)
            {
                foreach (var loopFrameEvent in LoopFrameEvents)
                {
                    loopFrameEvent.Value.Clear();
                }
                LoopFrameEvents.Clear();
            }
        }

        /// <summary>
        /// Needs at least one child and a Painter. Each child's renderer receives Painter's
        /// property block in turn, and only child 0 stays active. Painter ends up pointed at child
        /// 0, matching the starting value of _childN.
        /// </summary>
        internal void Init()
        {
            IsPlaying = false;
            InFrameEvents = new Dictionary<int, List<OnAnimationFrameDelegate>>();
            OutFrameEvents = new Dictionary<int, List<OnAnimationFrameDelegate>>();
            LoopFrameEvents = new Dictionary<int, List<OnAnimationFrameDelegate>>();
            for (var i = 0; i < transform.childCount; i++)
            {
                Painter.TargetRenderer = transform.GetChild(i).GetComponent<MeshRenderer>();
                Painter.Update();
                transform.GetChild(i).gameObject.SetActive(i == 0);
            }

            Painter.TargetRenderer = transform.GetChild(0).GetComponent<MeshRenderer>();
            Painter.Update();
        }
    }
}
