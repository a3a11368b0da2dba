/*
 * Builds a Color from 0..255 channels, e.g. 255 gives 1f.
 */
using UnityEngine;

public static class ColorExtention
{
    public static Color FromInt(int r, int g, int b, int a)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }
}
