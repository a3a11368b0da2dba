/*
 * Plays the assigned sound through PlayUnrepeated at the origin every _interval seconds and logs
 * each attempt.
 */
using UnityEngine;

public class TestSoundOverlap : MonoBehaviour {
    [SerializeField]
    private OverlapToleranceRandomClipFX _sound;
    [SerializeField, Range(0,3)]
    private float _interval = 1;

    /// <summary>
    /// float.MinValue makes the first check pass, so the sound plays on the first frame.
    /// </summary>
    private float _lastPlay = float.MinValue;

    void Update() {
        var now = Time.time;
        if(_lastPlay + _interval < now){
            _lastPlay = now;
            if(_sound != null){
                Debug.Log("PlayUnrepeated " + _sound.name);
                _sound.PlayUnrepeated(Vector3.zero,null,0);
            }
        }
    }
}
