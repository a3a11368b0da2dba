/*
 * Applies a visual skin effect to a maskable UI graphic.
 */
using UnityEngine.UI;

public interface IUiSkinEffect
{
    void Apply(MaskableGraphic graphic);
}
