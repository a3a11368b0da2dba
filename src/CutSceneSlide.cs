/*
 * Serializable data for one cutscene slide: how many seconds it stays on screen (7 by default), a
 * caption passed to SetLocalizedText, and a Resources path for its illustration sprite. Nothing
 * can change these values after construction.
 */
using UnityEngine;
using GALLAVEL;

[System.Serializable]
public class CutSceneSlide
{
    [SerializeField]
    private float _duration = 7.0f;
    [SerializeField]
    private string _caption = string.Empty;
    [SerializeField]
    private string _illustrationPath = string.Empty;

	/// <summary>
	/// Keeps the field defaults: 7 seconds and empty caption and path.
	/// </summary>
	public CutSceneSlide() {

	}

    public CutSceneSlide(float duration, string caption, string illustrationPath)
    {
        _duration = duration;
        _caption = caption;
        _illustrationPath = illustrationPath;
    }

    public float Duration
    {
        get { return _duration; }
    }

    public string Caption
    {
        get { return _caption; }
    }

    public string IllustrationPath
    {
        get { return _illustrationPath; }
    }
}
