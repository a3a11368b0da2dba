/*
 * Every frame, including in the editor, pushes _color to all child sprites and text meshes,
 * inactive ones too. Sprites go through SpriteColorControl. Texts use TextMeshColorForAnimator
 * when present, otherwise the text's own color.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PieceColorController : MonoBehaviour
{
    [SerializeField]
    private Color _color = Color.white;

    void Update()
    {
        var sprites = GetComponentsInChildren<SpriteRenderer>(true);

        for (int i = 0; i < sprites.Length; i++)
        {
            var sprite = sprites[i];

            var csc = SpriteColorControl.Get(sprite);

            csc.SetAnimatorColor(_color);
        }

        var texts = GetComponentsInChildren<tk2dTextMesh>(true);

        foreach (var text in texts)
        {

            var csc = text.GetComponent<TextMeshColorForAnimator>();

			if (csc != null)
			{
                csc.SetColor(_color);
            }
            else 
            {
                text.color = _color; 
            }
        }
    }
}
