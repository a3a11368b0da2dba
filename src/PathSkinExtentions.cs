/*
 * Extension methods copy a style's material, end colors and end widths onto a LineRenderer,
 * multiplying each width by its own per-end modifier.
 */
using UnityEngine;

public static class PathSkinExtentions {
	#region -- ILineRendererStyle Extention ILineRendererStyle --
	public static void Apply(this ILineRendererStyle style, LineRenderer line, float originModifier, float destinationModifier)
	{
		// Renderer Skin
		if (style.PathMaterial != null) {
			// A null material leaves the renderer's current material in place.
			line.material = style.PathMaterial;
		}
		
		// Colors and width
		line.SetColors(style.OriginColor, style.DestinationColor);
		line.SetWidth(style.OriginScale*originModifier, style.DestinationScale*destinationModifier);
	}
	
	public static void Apply(this ILineRendererStyle style, LineRenderer line)
	{
		style.Apply(line, 1f, 1f);
	}
	#endregion
}
