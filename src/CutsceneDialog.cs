/*
 * Recolors a dialog every frame, in the editor as well. When the speaker name equals "narrator"
 * ignoring case, every listed image gets the narrator color and the narrator details object is
 * shown. Any other name uses the default color and hides those details.
 */
using UnityEngine;
using GALLAVEL;
using System.Collections.Generic;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CutsceneDialog : MonoBehaviour
{
    [SerializeField] private GameObject _narratorDetails;
    [SerializeField] private Color _defaltColor;
    [SerializeField] private Color _narratorColor;
    [SerializeField] private Text _name;
    [SerializeField] private List<Image> _imagesToColor = new List<Image>();

	void Update () {
        bool isNarrator = _name.text.ToLower() == "narrator" ? true : false;
        var color = isNarrator ? _narratorColor : _defaltColor;
        for(int i = 0; i < _imagesToColor.Count; i++)
        {
            _imagesToColor[i].color = color;
        }
        _narratorDetails.SetActive(isNarrator);
	}
}
