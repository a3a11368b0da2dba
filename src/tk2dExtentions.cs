/*
 * SetLocalizedText for tk2d text meshes, the twin of the NGUI and uGUI ones: the mesh keeps the
 * text code in its localizer setter (one is added if it has none), which interprets it through
 * RosettaStone, writes and commits the text, and does so again when the language changes.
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
