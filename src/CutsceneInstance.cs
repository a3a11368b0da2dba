/*
 * Holds inspector-edited cutscene slides; Build returns the serialized list itself, not a copy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CutsceneInstance : MonoBehaviour {
    
    [SerializeField]
    List<CutSceneSlide> _slides = new List<CutSceneSlide>();
    
    public IEnumerable<CutSceneSlide> Build()
    {
        return _slides;
    }
}
