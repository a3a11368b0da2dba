/*
 * Supplies the material, scales and colors for both ends of a drawn path.
 */
using UnityEngine;

public interface ILineRendererStyle
{
    Material PathMaterial { get; }

    float OriginScale { get; }
    float DestinationScale { get; }

    Color OriginColor { get; }
    Color DestinationColor { get; }
}
