/*
 * SetContent parents a content object into the dialog, sets or hides the title, and then sizes the
 * background around the content. FadeAndDestroy runs the close sequence once: a second call while
 * closing does nothing, and a refusal from Warning allows the close to be asked for again later.
 * Subclasses supply Warning and Complete.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the pop-up dialogs. FadeAndDestroy closes in two stages: Warning may refuse and keep the
/// dialog open; otherwise OnClose fires, and Complete is called once the fade is over.
/// </summary>
public abstract class BaseDialog : MonoBehaviour
{
    private const float K_PIXELS_PER_UNIT = 32f; // as PopupTitleController measures its text

    [SerializeField]
    protected PopupTitleController _title;

    [SerializeField]
    protected tk2dSlicedSprite m_bkg;

    [SerializeField]
    private Transform _contentParent;

    [SerializeField]
    private Vector2 _margin = new Vector2(2f, 2f);

    [SerializeField]
    private float _fadeTime = 0.3f;

    private GameObject _content;

    private bool _closing = false;

    private CEventSlot _onClose = new CEventSlot();

    public IEventRegister OnClose
    {
        get { return _onClose; }
    }

    /// <summary>
    /// A null title hides the title bar; a null colour keeps the bar's current colour.
    /// </summary>
    public void SetContent(GameObject content, string title, EPopupTitleColor? titleColor)
    {
        _content = content;
        if (_content != null)
        {
            // Passing false keeps the content's local placement under its new parent.
            _content.transform.SetParent(_contentParent != null ? _contentParent : transform, false);
        }

        if (_title != null)
        {
            _title.gameObject.SetActive(title != null);
            if (title != null)
            {
                _title.SetText(title);
            }
            if (titleColor.HasValue)
            {
                _title.SetColor(titleColor.Value);
            }
        }

        UpdateSize();
    }

    /// <summary>
    /// Joins the world bounds of all renderers in the content, adds the margin and converts to
    /// pixels, then divides by the background's own scale and world scale. For example, content 3
    /// by 2 units plus a 2 by 2 margin gives 160 by 128 pixels, which becomes 80 by 64 at a total
    /// scale of 2.
    /// </summary>
    public void UpdateSize()
    {
        if (m_bkg == null || _content == null)
        {
            return;
        }

        Renderer[] renderers = _content.GetComponentsInChildren<Renderer>();
        if (renderers.Length == 0)
        {
            return;
        }

        Vector2 min = Vector2.one * float.MaxValue;
        Vector2 max = Vector2.one * float.MinValue;
        for (int i = 0; i < renderers.Length; i++)
        {
            Bounds bounds = renderers[i].bounds;
            min = Vector2.Min(min, bounds.min);
            max = Vector2.Max(max, bounds.max);
        }

        Vector2 size = (max - min + _margin) * K_PIXELS_PER_UNIT;
        Vector2 totalScale = Vector2.Scale(m_bkg.scale, m_bkg.transform.lossyScale);
        m_bkg.dimensions = new Vector2(size.x / totalScale.x, size.y / totalScale.y);
    }

    protected void FadeAndDestroy()
    {
        // Stops a second close while the fade is running.
        if (_closing)
        {
            return;
        }

        _closing = true;
        if (!Warning(_fadeTime))
        {
            // After a refusal the flag is cleared, so a later call can try to close again.
            _closing = false;
            return;
        }

        _onClose.Trigger();
        StartCoroutine(DestroyAfterFade());
    }

    private IEnumerator DestroyAfterFade()
    {
        yield return new WaitForSeconds(_fadeTime);

        // Complete runs before the dialog's object is destroyed.
        Complete();
        Destroy(gameObject);
    }

    protected abstract bool Warning(float delay);

    protected abstract void Complete();
}
