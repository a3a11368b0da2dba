/*
 * Supplies a fixed fallback line style: unit widths at both ends, fully transparent colors, and a
 * material loaded from resources on every read.
 */
using UnityEngine;

public class NullPathStyle : MonoBehaviour, ILineRendererStyle {
	public NullPathStyle()
	{
	}

	#region ILineRendererStyle implementation
	public Material PathMaterial { get { return Resources.Load<Material>("Materials/MapPath"); } }
	public float OriginScale { get { return 1f; } }
	public float DestinationScale { get { return 1f; } }
	public Color OriginColor { get { return Color.clear; } }
	public Color DestinationColor { get { return Color.clear; } }
	#endregion
}
