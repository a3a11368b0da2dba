/*
 * Queues dialog content and shows one item at a time. The static entry points reach a single
 * component obtained lazily from Guaranteed<DialogSystem>. Spoken lines become DialogSequence
 * items, and consecutive lines from the same non-randomizing actor are merged. Popups become
 * DialogWindow items, which never merge. Update promotes the head of the queue whenever the
 * current item is missing or no longer valid. Each item marks itself invalid when its balloon is
 * destroyed or its popup future completes, which lets the queue advance.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

public class DialogSystem : MonoBehaviour
{
    private static DialogSystem m_instance = null;
    /// <summary>
    /// Caches the Guaranteed instance after the first lookup.
    /// </summary>
    private static DialogSystem Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = Guaranteed<DialogSystem>.Instance;
            }
            return m_instance;
        }
    }

    public static void Enqueue(IDialogLine dialog, IDialogActor actor)
    {
        Instance.EnqueueDialog(dialog, actor);
    }

    /// <summary>
    /// Popups are appended directly to the queue and never merged with the previous entry.
    /// </summary>
    public static IDialog EnqueuePopup(string titleTextCode, GameObject popupContent, ITransformPositionProvider posProvider)
    {
        DialogWindow window = new DialogWindow(titleTextCode, popupContent, posProvider);
        Instance.m_dialogs.Add(window);
        return window;
    }

    public static IDialog EnqueuePiecePopup(PieceUtils.EType piece, ITransformPositionProvider posProvider)
    {
        DialogWindow window = new DialogWindow(piece, posProvider);
        Instance.m_dialogs.Add(window);
        return window;
    }

    /// <summary>
    /// True while an item is shown or anything is still waiting in the queue.
    /// </summary>
    public static bool HasContent
    {
        get
        {
            return IsActive || Instance.m_dialogs.Count > 0;
        }
    }

    /// <summary>
    /// Read every frame by ActionAnimatorController to hide action animations while a dialog is up.
    /// </summary>
    public static bool IsActive
    {
        get
        {
            return Instance.m_current != null && Instance.m_current.IsValid;
        }
    }

    /// <summary>
    /// Expects a current item. When that item's Skip returns true, it is dropped so the next Update
    /// can promote the following entry.
    /// </summary>
    public static void Skip()
    {
        if (Instance.m_current.Skip())
        {
            Instance.m_current = null;
        }
    }

    private IDialog m_current;
    private List<IDialog> m_dialogs = new List<IDialog>();

    /// <summary>
    /// Unlike IsActive, this stays true after the current item becomes invalid, until a new item
    /// replaces it.
    /// </summary>
    public bool IsShowing
	{
		get {
            return m_current != null;
		}
	}

    private void EnqueueDialog(IDialogLine dialog, IDialogActor actor)
    {        
        // A line merges into the current item only when nothing is queued, which keeps queued
        // lines in order. Otherwise it tries the last queued item, and if that fails it starts a
        // new sequence.
        if (m_dialogs.Count == 0 && m_current != null && m_current.IsValid && m_current.TryCombine(actor, dialog))
        {
            return;
        }
        if (m_dialogs.Count > 0 && m_dialogs[m_dialogs.Count - 1].TryCombine(actor, dialog))
        { 
			return;
		}
		m_dialogs.Add(new DialogSequence(actor, dialog));
	}

	private void Update()
	{
        if (m_current == null || !m_current.IsValid)
        {
            if (m_dialogs.Count > 0)
            {
                IDialog request = m_dialogs[0];
                m_dialogs.RemoveAt(0);
                // An invalid head is discarded without becoming current. Show is then called on
                // whatever current holds, and both Show methods return early for items that are
                // already shown or invalid.
                if (request.IsValid)
                {
                    m_current = request;
                }
                if (m_current != null)
                {
                    m_current.Show();
                }
            }
        }        
	}

    /// <summary>
    /// A run of lines spoken by one actor, shown together by a single balloon.
    /// </summary>
    private class DialogSequence : IDialog, IDialogSequence
    {
        private DialogBallonController _ballon;
        private List<IDialogLine> _dialogs;
        private IDialogActor _actor;
        private bool _isValid = true;

        public DialogSequence(IDialogActor actor, IDialogLine dialog)
        {
            _dialogs = new List<IDialogLine>() { dialog };
            _actor = actor;
        }

        public int Count { get { return _dialogs.Count; } }
        public IDialogLine this[int id] { get { return _dialogs[id]; } }
        public IDialogActor Actor { get { return _actor; } }
        public bool IsValid { get { return _isValid; } }

        /// <summary>
        /// Merges only when the actor is the same reference and does not randomize its lines.
        /// </summary>
        public bool TryCombine(IDialogActor actor, IDialogLine newDialog)
        {
            bool sameActor = _actor == actor;
            if (sameActor && !actor.Randomize)
            {
                _dialogs.Add(newDialog);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Once a balloon exists, the balloon decides whether the skip ends the sequence. Before it
        /// is shown, the sequence simply invalidates itself and reports true.
        /// </summary>
        public bool Skip()
        {
            if (_ballon != null)
            {
                bool ret = _ballon.Skip();
                return ret;
            }
            _isValid = false;
            return true;
        }

        /// <summary>
        /// Instantiates the "DialogBallon" prefab, gives it this sequence, and becomes invalid when
        /// the balloon is destroyed. The guard prevents a second balloon.
        /// </summary>
        public void Show()
        {
            if (!_isValid || _ballon != null)
            {
                return;
            }
            UnityEngine.Object ballonPrefab = Resources.Load("DialogBallon");
            GameObject ballonObj = (GameObject)UnityEngine.Object.Instantiate(ballonPrefab);
            DialogBallonController ballonCtrl = ballonObj.GetComponent<DialogBallonController>();
            ballonCtrl.SetDialogSequence(this);
            _ballon = ballonCtrl;
            _ballon.OnDestroyEvent.Register(delegate()
            {
                this._isValid = false;
            });
        }
    }

    /// <summary>
    /// A modal popup holding either custom content with a title, or the description of a piece.
    /// </summary>
    private class DialogWindow : IDialog
    {
        private string titleTextCode;
        private GameObject _popupContent;
        private PieceUtils.EType _piece;
        private ITransformPositionProvider m_posProvider;
        private IDelayedFuture _future;
        private bool _isValid = true;

        public DialogWindow(PieceUtils.EType piece, ITransformPositionProvider posProvider)
        {
            _piece = piece;
            m_posProvider = posProvider;
        }

        public DialogWindow(string titleTextCode, GameObject popupContent, ITransformPositionProvider posProvider)
        {
            this.titleTextCode = titleTextCode;
            this._popupContent = popupContent;
            this.m_posProvider = posProvider;
        }

        /// <summary>
        /// Valid until it is marked invalid or its future reports completion.
        /// </summary>
        public bool IsValid { get { return _isValid && (_future == null || !_future.IsComplete); } }

        public bool TryCombine(IDialogActor actor, IDialogLine newDialog)
        {
            return false;
        }

        public void Show()
        {
            Debug.Log("Show " + titleTextCode);
            if (!_isValid || _future != null)
            {
                return;
            }
            // Custom content is copied and shown as a message with the "OkOption" button. Without
            // content, the description for _piece is opened instead.
            if (_popupContent != null)
            {
                GameObject popup = UnityEngine.Object.Instantiate(_popupContent);
                _future = DialogService.Message(popup, titleTextCode, null, "OkOption", m_posProvider);
            }
            else
            {
                _future = PieceDescriptionDialogInfo.OpenDescription(_piece);
            }

            // Completion invalidates the window, so DialogSystem.Update moves on to the next
            // entry.
            _future.OnCompletion = delegate()
            {
                this._isValid = false;
                this._future = null;
            };
        }

        /// <summary>
        /// Windows cannot be skipped; returning false keeps them current in DialogSystem.Skip.
        /// </summary>
        public bool Skip()
        {
            return false;
        }
    }
}
