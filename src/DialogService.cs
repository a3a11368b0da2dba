using System;
using System.Collections.Generic;
using GALLAVEL.Utils.Unity;
using UnityEngine;

/// <summary>
/// Opens the message and confirmation dialogs and keeps the list of open ones. Text versions show
/// the text code as localized content; GameObject versions show the given content object. Each
/// dialog is put above the dialogs already open, and stays counted by HasDialog until its future
/// completes or it is destroyed.
/// </summary>
public static class DialogService
{
    private const string K_MESSAGE_DIALOG_PATH = "Dialog/Message";
    private const string K_CONFIRMATION_DIALOG_PATH = "Dialog/Confirmation";
    private const string K_TEXT_CONTENT_PATH = "Dialog/Content/Text";

    private const string K_OK_TEXT = "OkOption";
    private const string K_CONFIRM_TEXT = "YesConfirmation";
    private const string K_CANCEL_TEXT = "NoConfirmation";

    /// <summary>
    /// Sorting order of the first open dialog; each further dialog goes K_ORDER_STEP higher.
    /// </summary>
    private const int K_TOP_ORDER = 1000;
    private const int K_ORDER_STEP = 100;

    /// <summary>
    /// Open dialogs, oldest first. _futures holds the future of each; it is kept by dialog, not by
    /// index, so that clearing m_dialogs from outside leaves no future behind for another dialog.
    /// </summary>
    public static List<BaseDialog> m_dialogs = new List<BaseDialog>();
    private static Dictionary<BaseDialog, IFutureBase> _futures = new Dictionary<BaseDialog, IFutureBase>();

    public static bool HasDialog
    {
        get
        {
            RemoveClosed();
            return m_dialogs.Count > 0;
        }
    }

    public static IDelayedFuture Message(string text)
    {
        return Message(text, null, null);
    }

    public static IDelayedFuture Message(string text, string title)
    {
        return Message(text, title, null);
    }

    public static IDelayedFuture Message(string text, string title, EPopupTitleColor? titleColor)
    {
        return Message(TextContent(text), title, titleColor, K_OK_TEXT, null);
    }

    /// <summary>
    /// A prefab that holds its own MessageDialog is instantiated and shown as it is; any other
    /// object is content for the standard message dialog.
    /// </summary>
    public static IDelayedFuture Message(GameObject dialog)
    {
        if (dialog.GetComponentInChildren<MessageDialog>(true) == null)
        {
            return Message(dialog, null, null, K_OK_TEXT, null);
        }
        return Message<MessageDialog>(dialog, null);
    }

    public static IDelayedFuture Message(GameObject content, string title, EPopupTitleColor? titleColor)
    {
        return Message(content, title, titleColor, K_OK_TEXT, null);
    }

    public static IDelayedFuture Message(GameObject content, string title, EPopupTitleColor? titleColor, string okButton)
    {
        return Message(content, title, titleColor, okButton, null);
    }

    public static IDelayedFuture Message(GameObject content, string title, EPopupTitleColor? titleColor, string okButton, ITransformPositionProvider position)
    {
        MessageDialog dialog = Create<MessageDialog>(Resources.Load<GameObject>(K_MESSAGE_DIALOG_PATH));
        dialog.SetInfo(content, title, titleColor, okButton);
        Place(dialog, position);
        SetTopOrder(dialog.gameObject, dialog.Future);
        return dialog.Future;
    }

    /// <summary>
    /// Instantiates a dialog prefab whose dialog is a T, lets setup fill it, and shows it.
    /// </summary>
    public static IDelayedFuture Message<T>(GameObject prefab, Action<T> setup) where T : MessageDialog
    {
        T dialog = Create<T>(prefab);
        SetTopOrder(dialog.gameObject, dialog.Future);
        if (setup != null)
        {
            setup(dialog);
        }
        return dialog.Future;
    }

    public static TwoStageFutureWithPermission<bool> Confirmation(string text)
    {
        return Confirmation(text, null);
    }

    public static TwoStageFutureWithPermission<bool> Confirmation(string text, string title)
    {
        return Confirmation(text, title, null, K_CONFIRM_TEXT, K_CANCEL_TEXT);
    }

    public static TwoStageFutureWithPermission<bool> Confirmation(string text, string title, EPopupTitleColor? titleColor, string confirm, string cancel)
    {
        return Confirmation(text, title, titleColor, confirm, cancel, null);
    }

    public static TwoStageFutureWithPermission<bool> Confirmation(string text, string title, EPopupTitleColor? titleColor, string confirm, string cancel, ITransformPositionProvider position)
    {
        return Confirmation(TextContent(text), title, titleColor, confirm, true, cancel, position, null);
    }

    public static TwoStageFutureWithPermission<bool> Confirmation(string text, string title, EPopupTitleColor? titleColor, string confirm, bool canConfirm, string cancel, ITransformPositionProvider position, OverlapToleranceRandomClipFX confirmSound)
    {
        return Confirmation(TextContent(text), title, titleColor, confirm, canConfirm, cancel, position, confirmSound);
    }

    public static TwoStageFutureWithPermission<bool> Confirmation(GameObject content, string title, EPopupTitleColor? titleColor, string confirm, string cancel)
    {
        return Confirmation(content, title, titleColor, confirm, true, cancel, null, null);
    }

    public static TwoStageFutureWithPermission<bool> Confirmation(GameObject content, string title, EPopupTitleColor? titleColor, string confirm, string cancel, ITransformPositionProvider position)
    {
        return Confirmation(content, title, titleColor, confirm, true, cancel, position, null);
    }

    public static TwoStageFutureWithPermission<bool> Confirmation(GameObject content, string title, EPopupTitleColor? titleColor, string confirm, bool canConfirm, string cancel)
    {
        return Confirmation(content, title, titleColor, confirm, canConfirm, cancel, null, null);
    }

    public static TwoStageFutureWithPermission<bool> Confirmation(GameObject content, string title, EPopupTitleColor? titleColor, string confirm, bool canConfirm, string cancel, ITransformPositionProvider position, OverlapToleranceRandomClipFX confirmSound)
    {
        ConfirmationDialog dialog = Create<ConfirmationDialog>(Resources.Load<GameObject>(K_CONFIRMATION_DIALOG_PATH));
        dialog.SetInfo(content, title, titleColor, confirm, canConfirm, cancel, confirmSound);
        Place(dialog, position);
        SetTopOrder(dialog.gameObject, dialog.FutureWithPermission);
        return dialog.FutureWithPermission;
    }

    /// <summary>
    /// Puts gui above every open dialog and counts its dialog as open until the future completes.
    /// </summary>
    public static void SetTopOrder(GameObject gui, IFutureBase future)
    {
        RemoveClosed();
        Algorithm.SetSortingOrderUpTo(gui, K_TOP_ORDER + m_dialogs.Count * K_ORDER_STEP);

        BaseDialog dialog = gui.GetComponentInChildren<BaseDialog>(true);
        if (dialog != null)
        {
            m_dialogs.Add(dialog);
            _futures[dialog] = future;
        }
    }

    private static void RemoveClosed()
    {
        for (int i = m_dialogs.Count - 1; i >= 0; i--)
        {
            IFutureBase future;
            if (m_dialogs[i] == null || !_futures.TryGetValue(m_dialogs[i], out future) || future.IsComplete)
            {
                _futures.Remove(m_dialogs[i]);
                m_dialogs.RemoveAt(i);
            }
        }
        if (m_dialogs.Count == 0)
        {
            _futures.Clear();
        }
    }

    private static T Create<T>(GameObject prefab) where T : BaseDialog
    {
        GameObject instance = UnityEngine.Object.Instantiate(prefab);
        return instance.GetComponentInChildren<T>(true);
    }

    private static GameObject TextContent(string text)
    {
        GameObject content = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(K_TEXT_CONTENT_PATH));
        content.GetComponentInChildren<tk2dTextMesh>(true).SetLocalizedText(text);
        return content;
    }

    private static void Place(BaseDialog dialog, ITransformPositionProvider position)
    {
        if (position != null && position.Position.HasValue)
        {
            dialog.transform.position = position.Position.Value;
        }
    }
}
