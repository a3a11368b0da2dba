/*
 * The tk2d text twin of SpriteColorControl: the mesh colour is the product of its own colour, the
 * colour an animator sets, a power for the RGB and an alpha.
 */
using UnityEngine;

/// <summary>
/// ExecuteInEditMode lets Update run in the editor, so editing the specific colour in the inspector
/// recolours the text outside play mode.
/// </summary>
[ExecuteInEditMode]
public class TextMeshColorForAnimator : MonoBehaviour
{
    private tk2dTextMesh _text;
    /// <summary>
    /// Holds the specific colour of the last recolour; Update compares against it to catch changes
    /// made in the inspector.
    /// </summary>
    private Color _lastSpecificColor;

    [SerializeField]
    private Color _specificColor = Color.white;
    /// <summary>
    /// Power scales only RGB and alpha scales only alpha; neither is clamped, so power 2 on white
    /// gives RGB components of 2.
    /// </summary>
    private float _power = 1f;
    private float _alpha = 1f;
    private Color _animatorColor = Color.white;
    private Color _color;

    public void SetAlpha(float alpha)
    {
        _alpha = alpha;
        UpdateColor();
    }

    public void SetPower(float power)
    {
        _power = power;
        UpdateColor();
    }

    public void SetColor(Color color)
    {
        // A repeated animator colour skips the recolour and its Commit.
        if (_animatorColor == color)
        {
            return;
        }
        _animatorColor = color;
        UpdateColor();
    }

    private void UpdateColor()
    {
        // The mesh is found lazily on the first recolour; if the object has no tk2dTextMesh,
        // nothing changes.
        if (_text == null)
        {
            _text = GetComponent<tk2dTextMesh>();
        }
        if (_text == null)
        {
            return;
        }
        // For example, specific (1, 0.5, 1, 1), a white animator colour, power 0.5 and alpha 0.8
        // give (0.5, 0.25, 0.5, 0.8).
        _color.r = _specificColor.r * _animatorColor.r * _power;
        _color.g = _specificColor.g * _animatorColor.g * _power;
        _color.b = _specificColor.b * _animatorColor.b * _power;
        _color.a = _specificColor.a * _animatorColor.a * _alpha;
        _text.color = _color;
        _text.Commit();
        // This is set only after a recolour that reached the mesh; without a mesh, Update keeps
        // calling UpdateColor every frame while the colours differ.
        _lastSpecificColor = _specificColor;
    }

    private void Update()
    {
        if (_specificColor != _lastSpecificColor)
        {
            UpdateColor();
        }
    }
}
