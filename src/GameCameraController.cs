/*
 * Each frame, converts the screen's pixel height to centimetres using the display DPI, scales the
 * current scenario's root transform, and moves the camera between the scenario's MinOffset and
 * MaxOffset framings. Both Update and the editor gizmos read GameScenarioManager.Current. Update
 * rebuilds m_debugText every frame, and OnGUI draws it.
 */
using UnityEngine;

public class GameCameraController : AttachedComponent<Camera>
{
	private const float K_INCHES_TO_CENTIMETERS = 2.54f;

	/// <summary>
	/// When set, m_baseDPI replaces whatever DPI the display reports.
	/// </summary>
	[SerializeField]
    private bool m_force;

	private string m_debugText;

    /// <summary>
    /// Screen heights in centimetres across this range map clampLerp from 0 to 1.
    /// </summary>
    [SerializeField]
    private float m_minCentimetersH = 10f;

    [SerializeField]
    private float m_maxCentimetersH = 13f;

    [SerializeField]
    private float m_baseDPI = 95f;

    [SerializeField]
    private bool m_debug = true;

    private void OnDrawGizmos()
    {
		var scenario = GameScenarioManager.Current;
		if (scenario == null) { return; }

		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(scenario.MinOffset, scenario.MinSize);
		Gizmos.DrawWireSphere(scenario.MinOffset, 0.1f);

		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(scenario.MaxOffset, scenario.MaxSize);
		Gizmos.DrawWireSphere(scenario.MaxOffset, 0.1f);

		// current posistion
		Gizmos.color = Color.white;
		// Half the view's width and height, so the two spheres mark the bottom-left and top-right
		// corners of the current view.
		var diff = new Vector3(Attached.orthographicSize * GetComponent<Camera>().aspect, Attached.orthographicSize, 0);
		Gizmos.DrawWireSphere(transform.position - diff, 0.1f);
		Gizmos.DrawWireSphere(transform.position + diff, 0.1f);
	}


    private void Update()
    {
    	if (m_debug)
    	{
			// Cleared every frame so the appended lines do not pile up.
			m_debugText = string.Empty;
		}

		var currentDiff = new Vector3(Attached.orthographicSize * GetComponent<Camera>().aspect, Attached.orthographicSize, 0);
    	var currentMin = transform.position - currentDiff;
    	var currentMax = transform.position + currentDiff;

        // Camera controller allows us to use DPI metric to resize properly our viewing area.
        var dpi = Screen.dpi;

        if (m_debug)
			m_debugText += string.Format("Screen.dpi:{0}\n", dpi);

        // A reported DPI of 0 means the platform could not measure it, so the base DPI is used
        // instead.
        if (m_force || dpi == 0)
        {
        	dpi = m_baseDPI;
        }

        var realScreenDPI = (dpi == 0) ? 1 : dpi;
        // Pixels divided by DPI gives inches. For example, 1080 px at 95 DPI is about 11.37 in, or
        // 28.88 cm.
        var realScreenHeight = (Screen.height / realScreenDPI) * K_INCHES_TO_CENTIMETERS;

        var scenario = GameScenarioManager.Current;
        var scenarioMinSize = scenario.MinSize;
        var scenarioMaxSize = scenario.MaxSize;

        var sMinSizeH = scenarioMinSize.x; // width of the min size, width == height don't mind, so using width.
        var sMaxSizeV = scenarioMaxSize.y; // height of the max size, reversed from min size.
        var sMinSizeV = scenarioMinSize.y; // height of the min size
 
        // clamp lerp of desired size
        var clampLerp = Mathf.Clamp01((realScreenHeight - m_minCentimetersH) / (m_maxCentimetersH - m_minCentimetersH));

        // don't use magic clampLerp enought to fit desiredH.x
        clampLerp = 1;

        var desiredH = clampLerp * (sMaxSizeV - sMinSizeV) + sMinSizeV;

        // With clampLerp at 1, the first term is MaxSize.y / MinSize.y, and the second is the
        // camera's world width over MinSize.x. For example, heights of 10 and 15 give 1.5, and a
        // size 5 camera at aspect 1.6 gives 16 / 10 = 1.6, so the scale is 1.5.
        var desiredScaling = Mathf.Min(((scenarioMaxSize.y - scenarioMinSize.y) * clampLerp + scenarioMinSize.y) / scenarioMinSize.y, Attached.orthographicSize * GetComponent<Camera>().aspect * 2 / sMinSizeH);

        // The scale is applied only when the scenario is a component with a transform.
        if (scenario is MonoBehaviour)
        {
            (scenario as MonoBehaviour).transform.localScale = Vector3.one * desiredScaling;
        }

        /// resize and show stage depending on DPI
        var posLerp = ((desiredScaling * scenarioMinSize.y) - scenarioMaxSize.y) / (scenarioMinSize.y - scenarioMaxSize.y);
        // In the example, 1.5 × 10 = 15 gives posLerp 0, which puts the camera at MinOffset. A
        // scale of 1 gives posLerp 1, which puts it at MaxOffset. Squaring posLerp eases the
        // movement between the two.
        transform.position = Vector3.Lerp(scenario.MinOffset, scenario.MaxOffset, posLerp * posLerp);


        if (m_debug)
        {
        	m_debugText += string.Format("desiredH:{0:F2} {1:F0}% ({2:F2},{3:F2})\n", desiredH, clampLerp * 100f, sMinSizeV, sMaxSizeV);
        }

        if (m_debug)
        {
        	m_debugText += string.Format("realH:{0:F2} {1:F0}% ({2:F2},{3:F2})\n", desiredH * posLerp / clampLerp, posLerp * 100f, sMinSizeV, sMaxSizeV);
        }

        if (m_debug)
        {
        	m_debugText += string.Format("dpi:{0} height:{1} realH:{2}cm\n", realScreenDPI, Screen.height, realScreenHeight);
        }
    }
    
	private void OnGUI()
	{
		if (m_debug)
		{
			GUI.color = Color.red;
			// Four red copies, each offset by one pixel, sit under the white label and outline it.
			GUI.Label(new Rect(11, 0, 400, 250), m_debugText);
			GUI.Label(new Rect(10, -1, 400, 250), m_debugText);
			GUI.Label(new Rect(9, 0, 400, 250), m_debugText);
			GUI.Label(new Rect(10, 1, 400, 250), m_debugText);

			GUI.color = Color.white;
			GUI.Label(new Rect(10, 0, 400, 250), m_debugText);
		}
	}
}
