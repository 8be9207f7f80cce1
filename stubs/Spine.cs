// Stand-in for the Spine runtime (Spine, Spine.Unity): an AnimationState whose SetAnimation starts a
// timed animation of a fixed length (1 second, advanced by scaled time from UnityEngine.Host.Ticked)
// that raises Complete, in the pre-3.5 delegate shape, when it ends (and at each loop end when
// looping). SkeletonAnimation is declared in the global namespace, where the scripts that do not
// import Spine.Unity find it; Spine.Unity.SkeletonAnimation derives from it so either name works.
// Only the members the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        // Fired when a track's animation reaches its end; loopCount counts the ends so far.
        public event CompleteDelegate Complete;

        // Every animation lasts this long: the stand-in has no skeleton data.
        internal const float Length = 1f;

        class Track { public string name; public bool loop; public float time; public int loops; }

        readonly SortedDictionary<int, Track> _tracks = new SortedDictionary<int, Track>();
        internal readonly MonoBehaviour owner;

        internal AnimationState(MonoBehaviour owner) { this.owner = owner; }

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            _tracks[trackIndex] = new Track { name = animationName, loop = loop };
            SpineTicker.Add(this);
        }

        internal void ClearTracks() { _tracks.Clear(); }

        // Advances the tracks; false once none is left playing.
        internal bool Update(float delta)
        {
            foreach (var pair in new List<KeyValuePair<int, Track>>(_tracks))
            {
                Track tr = pair.Value;
                Track now;
                if (!_tracks.TryGetValue(pair.Key, out now) || now != tr) continue;
                tr.time += delta;
                while (tr.time >= Length * (tr.loops + 1) - 1e-4f)
                {
                    tr.loops++;
                    if (!tr.loop && _tracks.TryGetValue(pair.Key, out now) && now == tr) _tracks.Remove(pair.Key);
                    var handler = Complete;
                    if (handler != null)
                    {
                        try { handler(this, pair.Key, tr.loops); }
                        catch (Exception e) { Debug.LogError("Spine Complete handler error: " + e); }
                    }
                    if (!tr.loop || !_tracks.TryGetValue(pair.Key, out now) || now != tr) break;
                }
            }
            return _tracks.Count > 0;
        }
    }

    /// <summary>Advances every playing AnimationState once a frame while its component is active.</summary>
    static class SpineTicker
    {
        static readonly List<AnimationState> _states = new List<AnimationState>();
        static bool _hooked;

        internal static void Add(AnimationState state)
        {
            if (!_hooked)
            {
                _hooked = true;
                Host.Ticked += Tick;
            }
            if (!_states.Contains(state)) _states.Add(state);
        }

        static void Tick()
        {
            foreach (var s in _states.ToArray())
            {
                if (s.owner == null) { s.ClearTracks(); _states.Remove(s); continue; }
                if (!s.owner.isActiveAndEnabled) continue;
                if (!s.Update(Time.deltaTime)) _states.Remove(s);
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : global::SkeletonAnimation { }
}

public class SkeletonAnimation : MonoBehaviour
{
    Spine.AnimationState _state;

    // Made on first use, and again for a copy so that copies never share one.
    public Spine.AnimationState state
    {
        get
        {
            if (_state == null || !ReferenceEquals(_state.owner, this)) _state = new Spine.AnimationState(this);
            return _state;
        }
    }

    // Starts over with a fresh state: no animation playing and no handlers.
    public void Reset()
    {
        if (_state != null && ReferenceEquals(_state.owner, this)) _state.ClearTracks();
        _state = new Spine.AnimationState(this);
    }
}
