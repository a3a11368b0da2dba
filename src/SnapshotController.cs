/*
 * Chooses one audio mixer snapshot from a stack of requests and transitions to it. Callers add
 * requests tagged with an owning object, and the most recently added request wins; an empty list
 * means Menu. Every change to the list recomputes the winner, and a transition runs only when the
 * winner differs from the current snapshot. The controller is a single instance, created on demand
 * from the Resources prefab "SnapshotController" and kept across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SnapshotController : MonoBehaviour {
    /// <summary>
    /// Requester lets several owners ask for the same type, and each owner can remove only its own
    /// entries.
    /// </summary>
    public class Snapshot {
        public Snapshot(ESnapshot snapshot, Object requester) {
            Type = snapshot;
            Requester = requester;
        }

        public ESnapshot Type {
            get;
            private set;
        }

        public Object Requester {
            get;
            private set;
        }

    }
    public enum ESnapshot {
        Menu,
        Cutscene,
        Planet,
        Ship,
        InGameMenu,
        WorldMap,
        Temple,
        Moon,
    }
    private static SnapshotController _instance;

    [SerializeField]
    private AudioMixerSnapshot _menuAndScoreboard;
    [SerializeField]
    private AudioMixerSnapshot _gamePlanet;
    [SerializeField]
    private AudioMixerSnapshot _gameShip;
    [SerializeField]
    private AudioMixerSnapshot _gameTemple;
    [SerializeField]
    private AudioMixerSnapshot _cutscene;
    [SerializeField]
    private AudioMixerSnapshot _inGameMenu;
    [SerializeField]
    private AudioMixerSnapshot _worldMap; 

    /// <summary>
    /// Matches what an empty list resolves to, so clearing at startup causes no transition.
    /// </summary>
    private ESnapshot _currentSnapshot = ESnapshot.Menu;

    [SerializeField]
    private float _transitionTime = 0.2f;

    private List<Snapshot> _requests = new List<Snapshot>();

    /// <summary>
    /// Empties the stack and adds one request with no owner. Menu is never added, because an empty
    /// stack already resolves to Menu.
    /// </summary>
    public static void Request(ESnapshot type) {
        Instance.Clear();
        if (type != ESnapshot.Menu) {
            Instance.AddRequest(type, null);
        }
    }

    /// <summary>
    /// Adds on top without clearing, so a later RemoveRequest reveals whatever was asked for before
    /// it.
    /// </summary>
    public static void Request(ESnapshot type, Object requester) {
        Instance.AddRequest(type, requester);
    }

    public static void RemoveRequest(ESnapshot type, Object requester) {
        Instance.Remove(type, requester);
    }

    private static SnapshotController Instance {
        get {
            // Instantiating the prefab runs its Awake, which registers the new object as
            // _instance.
            if (_instance == null) {
                var prefabRef = Resources.Load("SnapshotController");
                var obj = (GameObject)Instantiate(prefabRef);
                _instance = obj.GetComponent<SnapshotController>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// A second copy, such as one placed in a scene, destroys itself so that only the first
    /// instance handles requests.
    /// </summary>
    void Awake() {
        if (_instance != null && _instance != this) {
            Destroy(gameObject);
        } else {
            DontDestroyOnLoad(gameObject);
            _instance = this;
        }
    }

    public void Clear() {
        _requests.Clear();
        UpdateSnapshot();
    }

    public void AddRequest(ESnapshot type, Object requester) {
        _requests.Add(new Snapshot(type, requester));
        UpdateSnapshot();
    }

    public void Remove(ESnapshot type, Object requester) {
        // Walks backwards so RemoveAt does not skip entries. Every entry matching both type and
        // requester is removed, and a null requester matches the entries added by Request(type).
        for (int i = _requests.Count - 1; i >= 0; i--) {
            var req = _requests[i];
            if (req.Type == type && req.Requester == requester) {
                _requests.RemoveAt(i);
            }
        }
        UpdateSnapshot();
    }

    private bool Equals(Snapshot snapshot, ESnapshot type, Object requester) {
        return snapshot.Type == type && snapshot.Requester == requester;
    }

    /// <summary>
    /// Example: the requests [Planet, InGameMenu] play InGameMenu. Removing InGameMenu falls back
    /// to Planet and transitions there over _transitionTime seconds.
    /// </summary>
    private void UpdateSnapshot() {
        ESnapshot fel = ESnapshot.Menu;
        if (_requests.Count > 0) {
            fel = _requests[_requests.Count - 1].Type;
        }
        if (fel != _currentSnapshot) {
            _currentSnapshot = fel;
            // Each enum value maps to one serialized snapshot. A value with no case here would be
            // recorded as current without any transition.
            switch (fel) {
                case ESnapshot.Menu:
                    _menuAndScoreboard.TransitionTo(_transitionTime);
                    break;
                case ESnapshot.Cutscene:
                    _cutscene.TransitionTo(_transitionTime);
                    break;
                case ESnapshot.Planet:
                    _gamePlanet.TransitionTo(_transitionTime);
                    break;
                case ESnapshot.Ship:
                    _gameShip.TransitionTo(_transitionTime);
                    break;
                case ESnapshot.Temple:
                    _gameTemple.TransitionTo(_transitionTime);
                    break;
                case ESnapshot.InGameMenu:
                    _inGameMenu.TransitionTo(_transitionTime);
                    break;
                case ESnapshot.WorldMap:
                    _worldMap.TransitionTo(_transitionTime);
                    break;
            }
        }
    }
}
