/*
 * Shows a single notification line with an optional icon and description, and hides it again
 * either on demand or after a timeout. Visibility is switched by enabling or disabling every child
 * renderer, and the text shifts right when an icon is shown.
 */
using System.Collections;
using UnityEngine;

public class NotificationBox : MonoBehaviour
{
    public SpriteRenderer m_sprite;
    public tk2dTextMesh m_text;

    [SerializeField]
    private tk2dTextMesh m_textDescription;

    /// <summary>
    /// Starts true so the hiding call in Awake passes the change check and disables the renderers.
    /// </summary>
    private bool m_lastActivity = true;

    private void Awake()
    {
        SetActivity(false, true);
    }

    private void SetActivity(bool active, bool icon)
    {
        // Only a change of visibility does anything. A second call while already visible leaves
        // the icon and the text offset as they were.
        if (m_lastActivity != active)
        {
            m_lastActivity = active;
        
            foreach (var renderer in gameObject.GetComponentsInChildren<Renderer>())
            {
                renderer.enabled = active;
            }
            m_sprite.enabled = active && icon;

            Vector3 position = m_text.transform.localPosition;
            position.x = icon ? 0.04f : 0;
            m_text.transform.localPosition = position;
        }
    }
    
    public void AddContent(string text, string iconCode, string description)
    {
        AddContent(text, iconCode, description, Mathf.Infinity);
    }

    public void AddContent(string text, string iconCode)
    {
        AddContent(text, iconCode, string.Empty, Mathf.Infinity);
    }

    public void AddContent(string text, float time)
    {
        AddContent(text, null, string.Empty, time);
    }

    public void AddContent(string text, string iconCode, string description, float time)
    {
        // Stopping by name cancels a pending timeout, so new content gets a fresh delay instead of
        // being hidden by an older one.
        StopCoroutine("RemoveNotificationCoroutine");
        m_text.SetLocalizedText(text);
        m_textDescription.SetLocalizedText(description);

        m_sprite.sprite = Utils.LoadUniqueSpriteFromResourses(string.Format("Sprites/DialogIcons/{0}", iconCode));
        // A null iconCode hides the icon sprite and puts the text back at x = 0.
        SetActivity(true, iconCode != null);
        // An Infinity timeout starts no coroutine, so the box stays up until RemoveNotification.
        if (time < Mathf.Infinity)
            StartCoroutine("RemoveNotificationCoroutine", time);
    }

    public void RemoveNotification()
    {
        SetActivity(false, true);
    }

    private IEnumerator RemoveNotificationCoroutine(float time)
    {
        yield return new WaitForSeconds(time);
        RemoveNotification();
    }
}
