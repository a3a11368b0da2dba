/*
 * Holds a path style set in the Unity inspector and passes its serialized fields unchanged through
 * the style interface, defaulting to white colors and unit widths.
 */
using UnityEngine;

public class WorldMapPathStyle : MonoBehaviour, ILineRendererStyle {
	/// <summary>
	/// Stays null unless assigned, in which case Apply keeps whatever material the line already
	/// has.
	/// </summary>
	[SerializeField] private Material _pathMaterial = null;
	[SerializeField] private float _originScale	= 1f;
	[SerializeField] private float _destinationScale = 1f;
	[SerializeField] private Color _originColor = Color.white;
	[SerializeField] private Color _destinationColor = Color.white;

	#region ILineRendererStyle implementation
	public Material PathMaterial { get { return _pathMaterial; } }
	public float OriginScale { get { return _originScale; } }
	public float DestinationScale { get { return _destinationScale; } }
	public Color OriginColor { get { return _originColor; } }
	public Color DestinationColor { get { return _destinationColor; } }
	#endregion
}
