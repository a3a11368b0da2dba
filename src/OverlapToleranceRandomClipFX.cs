/*
 * Plays a set of random-clip sounds at a point or on a transform, and refuses a new play that
 * would start within _repeatTolerance seconds after an earlier one. _lastSources keeps the plays
 * not yet expired, sorted by their scheduled start time (Time.time plus delay). Each call first
 * drops expired entries, then finds where the new start fits in that order and checks the entry
 * before it. If the play is allowed, every sound is started and the group is recorded. Either way,
 * the request is then passed on to each referenced instance with an extra delay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class OverlapToleranceRandomClipFX : MonoBehaviour
{
    [SerializeField]
    private List<DelayableRandomClipFX> _sounds;
    /// <summary>
    /// Window in seconds, compared against Time.time values: a play starting less than this long
    /// after the previous recorded start is refused.
    /// </summary>
    [SerializeField]
    [Range(0, 1)]
    private float _repeatTolerance = 0.1f;
    /// <summary>
    /// Other instances triggered on every call, each with the matching _addedDelays entry added to
    /// the delay, or 0 when that list is shorter.
    /// </summary>
    [SerializeField]
    private List<OverlapToleranceRandomClipFX> _references;
    [SerializeField]
    private List<float> _addedDelays;
    /// <summary>
    /// Sorted ascending by StartTime; the insertion below keeps this order.
    /// </summary>
    private List<AudioInstance> _lastSources = new List<AudioInstance>();

    public void PlayUnrepeated(Vector3 pos, AudioMixerGroup defaultGroup = null, float delay = 0) {
        float now = Time.time;
        float nextStart = Time.time + delay;
        // Prunes entries whose window has passed. With tolerance 0.1, an entry started at 1.00 is
        // kept at now = 1.05 but removed at now = 1.12.
        for(int i = _lastSources.Count - 1; i >= 0; i--) {
            if(_lastSources[i].StartTime + _repeatTolerance < now) {
                _lastSources.RemoveAt(i);
            }
        }
        // Index of the first entry starting strictly after the new start; the count when none
        // does, meaning append.
        int insertIndex = _lastSources.Count;
        for(int i = 0; i < _lastSources.Count; i++) {
            if(_lastSources[i].StartTime > nextStart) {
                insertIndex = i;
                break;
            }
        }
        bool canPlay = false;
        // The empty-bodied loop sets canPlay as soon as any one sound can play, and then stops.
        for(int i = 0; i < _sounds.Count && !canPlay; canPlay |= _sounds[i].CanPlay, i++);
        // Blocks when the latest earlier-or-equal start is too close. Example: entry at 1.00,
        // tolerance 0.1, nextStart 1.05 gives 1.05 < 1.10, so the play is skipped.
        if(insertIndex - 1 >= 0 && nextStart < _lastSources[insertIndex - 1].StartTime + _repeatTolerance) {
            canPlay = false;
        }
        if(canPlay) {
            // Grows the list by one slot, then shifts entries right from insertIndex so the new
            // entry can take that index.
            _lastSources.Add(_lastSources.Count > 0 ? _lastSources[_lastSources.Count - 1] : null);
            for(int i = _lastSources.Count - 2; i >= insertIndex; i--) {
                _lastSources[i + 1] = _lastSources[i];
            }
            List<AudioSource> newSources = new List<AudioSource>();
            for(int i = 0; i < _sounds.Count; i++) {
                newSources.Add(_sounds[i].PlayDelayed(pos, defaultGroup, delay));
            }
            _lastSources[insertIndex] = new AudioInstance(newSources, nextStart);
            // When the following entry starts less than _repeatTolerance after the new one, its
            // sources are destroyed and it is removed.
            if(insertIndex + 1 < _lastSources.Count && _lastSources[insertIndex + 1].StartTime < nextStart + _repeatTolerance) {
                var sources = _lastSources[insertIndex + 1].Sources;
                for(int i = 0; i < sources.Count; i++) {
                    Destroy(sources[i]);
                }
                _lastSources.RemoveAt(insertIndex + 1);
            }
        }
        // Runs whether or not this instance played, so referenced sounds are still requested when
        // this one is blocked.
        for(int i = 0; i < _references.Count; i++) {
            if(_references[i] != null) {
                _references[i].PlayUnrepeated(pos, defaultGroup, delay + (_addedDelays.Count > i ? _addedDelays[i] : 0));
            }
        }
    }

    /// <summary>
    /// Same algorithm as the Vector3 overload, but the sounds are played attached to parent.
    /// </summary>
    public void PlayUnrepeated(Transform parent, AudioMixerGroup defaultGroup = null, float delay = 0) {
        float now = Time.time;
        float nextStart = Time.time + delay;
        for(int i = _lastSources.Count - 1; i >= 0; i--) {
            if(_lastSources[i].StartTime + _repeatTolerance < now) {
                _lastSources.RemoveAt(i);
            }
        }
        int insertIndex = _lastSources.Count;
        for(int i = 0; i < _lastSources.Count; i++) {
            if(_lastSources[i].StartTime > nextStart) {
                insertIndex = i;
                break;
            }
        }

        bool canPlay = false;
        for(int i = 0; i < _sounds.Count && !canPlay; canPlay |= _sounds[i].CanPlay, i++) ;
        if(insertIndex - 1 >= 0 && nextStart < _lastSources[insertIndex - 1].StartTime + _repeatTolerance) {
            canPlay = false;
        }
        if(canPlay) {
            _lastSources.Add(_lastSources.Count > 0 ? _lastSources[_lastSources.Count - 1] : null);
            for(int i = _lastSources.Count - 2; i >= insertIndex; i--) {
                _lastSources[i + 1] = _lastSources[i];
            }
            List<AudioSource> newSources = new List<AudioSource>();
            for(int i = 0; i < _sounds.Count; i++) {
                newSources.Add(_sounds[i].PlayDelayed(parent, defaultGroup, delay));
            }
            _lastSources[insertIndex] = new AudioInstance(newSources, nextStart);
            if(insertIndex + 1 < _lastSources.Count && _lastSources[insertIndex + 1].StartTime < nextStart + _repeatTolerance) {
                var sources = _lastSources[insertIndex + 1].Sources;
                for(int i = 0; i < sources.Count; i++) {
                    Destroy(sources[i]);
                }
                _lastSources.RemoveAt(insertIndex + 1);
            }
        }
        for(int i = 0; i < _references.Count; i++) {
            if(_references[i] != null) {
                _references[i].PlayUnrepeated(parent, defaultGroup, delay + (_addedDelays.Count > i ? _addedDelays[i] : 0));
            }
        }
    }

    /// <summary>
    /// Records an empty entry started now, so PlayUnrepeated requests falling inside the tolerance
    /// window are refused without any sound playing.
    /// </summary>
    public void Fake() {
        int fakeIndex = _lastSources.FindIndex(s => s.StartTime > Time.time);
        _lastSources.Insert(fakeIndex < 0 ? _lastSources.Count : fakeIndex, new AudioInstance(new List<AudioSource>(), Time.time));
    }

    /// <summary>
    /// One recorded play: the sources it started and its scheduled start time.
    /// </summary>
    private class AudioInstance {
        public AudioInstance(List<AudioSource> sources, float startTime) {
            Sources = sources;
            StartTime = startTime;
        }

        public List<AudioSource> Sources { get; set; }
        public float StartTime { get; set; }
    }
}
