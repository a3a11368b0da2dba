/*
 * SetLocalizedText for tk2d text meshes, the twin of the NGUI and uGUI ones: the text code is kept
 * in a localizer setter, so the text follows a change of language.
 */
using UnityEngine;

public static class tk2dExtentions
{
    public static void SetLocalizedText(this tk2dTextMesh textMesh, string textCode)
    {
        var localizer = textMesh.GetComponent<BaseTextMeshLocalizerTextSetter>();
        if (localizer == null)
        {
            localizer = textMesh.gameObject.AddComponent<TextMeshLocalizerTextSetter>();
        }
        localizer.TextCode = textCode ?? string.Empty;
    }
}
