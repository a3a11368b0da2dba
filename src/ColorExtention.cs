/*
 * Colour helpers: FromInt builds a colour from 0-255 channel values, e.g. (255, 128, 0, 255) is an
 * opaque orange.
 */
using UnityEngine;

public static class ColorExtention
{
    public static Color FromInt(int r, int g, int b, int a)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }
}
