/*
 * Fades one splash screen's sprites and tk2d texts to the alpha the controller passes each frame,
 * and plays an optional sound once when the screen starts. The controller calls Kill to remove the
 * screen when it finishes or is skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class SplashScreenInstance : MonoBehaviour
{
    [SerializeField]
    private List<SpriteRenderer> m_renderersToFade;

    [SerializeField]
    private List<tk2dTextMesh> m_textsToFade;

    [SerializeField]
    private OverlapToleranceRandomClipFX _sfx;

    public void SetColor(float alpha)
    {
        foreach (var renderer in m_renderersToFade)
        {
            var color = renderer.color;
            color.a = alpha;
            renderer.color = color;
        }

        foreach (var text in m_textsToFade)
        {
            var color = text.color;
            // Commit applies the change to the tk2d text mesh, so it is only called when the alpha
            // actually differs.
            if (color.a != alpha)
            {
                color.a = alpha;
                text.color = color;
                text.Commit();
            }
        }
    }

    private void Start()
    {
        if (_sfx != null)
        {
            _sfx.PlayUnrepeated(this.transform.position, null, 0f);
        }
    }

    public void Kill()
    {
        Destroy(gameObject);
    }
}
