/*
 * Shows notification messages one at a time on a single canvas that persists across scenes. While
 * enabled it listens to NotificationSystem and queues each message. One coroutine plays the in
 * animation, holds the text for _notificationTime seconds of unscaled time, then plays the out
 * animation before moving on.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class NotificationSystemCanvas : MonoBehaviour
{
    [SerializeField]
    RandomClipFX _notificationSFX = null;
    [SerializeField]
    private Animator _animator = null;
    [SerializeField]
    private Text _text = null;
    [SerializeField]
    private float _notificationTime = 5.0f;
    private bool _runningCoroutine = false;
    private static NotificationSystemCanvas _instance;

    private bool _registered = false;
    private List<string> _messages = new List<string>();

    /// <summary>
    /// Uses an existing instance from Singleton first and only loads the 'GUI/NotificationCanvas'
    /// resource when none is found. Register is guarded by _registered, so calling it here and
    /// again from OnEnable does not subscribe twice.
    /// </summary>
    public static void Request()
    {
        if (_instance == null)
        {
            _instance = Singleton<NotificationSystemCanvas>.Instance;
            if (_instance == null)
            {
                GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("GUI/NotificationCanvas"));
                _instance = obj.GetComponent<NotificationSystemCanvas>();
            }
            DontDestroyOnLoad(_instance.gameObject);
            if (_instance.enabled)
                _instance.Register();
        }
    }

    void Awake()
    {
        // Any later canvas destroys itself, so only the first instance listens and shows messages.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        _instance = this;
        DontDestroyOnLoad(this.gameObject);

        if (_animator == null)
            _animator = GetComponentInChildren<Animator>();
    }

    void Register()
    {
        if (_registered)
            return;
        NotificationSystem.OnNotify.Register(Notify);
        NotificationSystem.OnClear.Register(Clear);
        _registered = true;
    }

    void Unregister()
    {
        if (!_registered)
            return;
        NotificationSystem.OnNotify.Unregister(Notify);
        NotificationSystem.OnClear.Unregister(Clear);
        _registered = false;            
    }

    void OnEnable()
    {
        Register();
        if (!_runningCoroutine && _messages.Count > 0)
            StartCoroutine(NotificationLogic());
    }

    /// <summary>
    /// Disabling stops the coroutine but keeps queued messages, and OnEnable restarts display if
    /// any remain.
    /// </summary>
    void OnDisable()
    {
        Unregister();
        StopAllCoroutines();
        _runningCoroutine = false;
    }

    /// <summary>
    /// Only one display coroutine runs at a time. Messages that arrive meanwhile wait in the list.
    /// </summary>
    void Notify(string message)
    {
        _messages.Add(message);
        if (!_runningCoroutine)
            StartCoroutine(NotificationLogic());
    }

    IEnumerator NotificationLogic()
    {
        int outHash = Animator.StringToHash("Base Layer.Out"); 
        int stayHash = Animator.StringToHash("Base Layer.Stay");
        _runningCoroutine = true;
        while (_messages.Count > 0)
        {
            string msg = _messages[0];
            _text.SetLocalizedText(_messages[0]);
            _animator.SetBool("IsActive", true);
            _notificationSFX.PlaySomeClip();
            // Display time is not counted until the animator reaches the Stay state.
            while (_animator.GetCurrentAnimatorStateInfo(0).fullPathHash != stayHash)
                yield return null;

            float time = 0.0f;
            // Ends early if Clear empties the list or a different message becomes the head. Only
            // the timeout removes a message, and unscaled time keeps counting while the game is
            // paused.
            while (_messages.Count > 0 && _messages[0] == msg)
            {
                time += Time.unscaledDeltaTime;
                if (time > _notificationTime)
                {
                    _messages.RemoveAt(0);
                    break;
                }
                yield return null;
            }

            _animator.SetBool("IsActive", false);
            while (_animator.GetCurrentAnimatorStateInfo(0).fullPathHash != outHash)
                yield return null;
        }
        _runningCoroutine = false;
    }

    void Clear()
    {
        _messages.Clear();
    }
}
