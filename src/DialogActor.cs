/*
 * Supplies dialog speakers that are either scene objects or board pieces. PieceFinderDefinition
 * holds serialized search criteria and picks a matching piece on the current match's board, by
 * type group, exact type and optional viking name. DialogActor.RequestInstance asks it for a piece
 * view. If it finds one, it wraps that view together with itself in a SceneDialogActor; otherwise
 * it clones its own GameObject. The wrapper passes balloon delay, new-line and glyph notifications
 * on to the DialogActor, so beeps and timing come from it, while its appear, kill and talking
 * calls do nothing and its position follows the piece.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region PieceFinder
/// <summary>
/// Criteria are set in the inspector: _define switches the whole search on, and _definePiece
/// chooses exact type matching over the group index.
/// </summary>
[System.Serializable]
public class PieceFinderDefinition
{
        [SerializeField]
        private bool _define;

        /// <summary>
        /// Index into PieceUtils.K_PIECES_TYPES_VALUES, used only when _definePiece is false and
        /// the index is in range, so a negative value disables group matching.
        /// </summary>
        [SerializeField]
        private int _pieceType;

        [SerializeField]
        private bool _definePiece;

        [SerializeField]
        private PieceUtils.EType _piece;

        /// <summary>
        /// When set, only viking pieces whose VikingData.Name equals _name can match, on top of the
        /// type test.
        /// </summary>
        [SerializeField]
        private bool _defineName;

        [SerializeField]
        private string _name;

        public bool IsDefined
        {
                get { return _define; }
        }

        /// <summary>
        /// The BEAST type is served by the BeastSnail singleton when it exists, skipping the board
        /// search. Otherwise the board maps the chosen logic piece to its view, and the result is
        /// null when nothing matches.
        /// </summary>
        public PieceView GetPieceView()
        {
                Debug.Log("GetPieceView " + _piece);
                if (_piece == PieceUtils.EType.BEAST)
                {
                        BeastSnail beashSnail = Singleton<BeastSnail>.Instance;
                        Debug.Log("GetPieceView " + (beashSnail != null));
                        if (beashSnail != null)
                        {
                                return beashSnail;
                        }
                }
                
                IPiece piece = GetPiece();
                if (piece == null)
                {
                        Debug.Log("Cannot find " + _piece);
                        return null;
                }

                Debug.Log("find " + this + " at " + piece.Position);
                CBoard board = Guaranteed<CBoard>.Instance;
                return board.GetPieceView(piece);
        }

        /// <summary>
        /// Scans every column and row of the current match's board and collects the pieces that
        /// match. Returns null when the definition is switched off or no piece qualifies.
        /// </summary>
        public IPiece GetPiece()
        {
                if (!_define)
                {
                        return null;
                }

                CBoard board = Guaranteed<CBoard>.Instance;
                ILogicBoard logicBoard = board.CurrentMatch.Board;

                var typeList = PieceUtils.K_PIECES_TYPES_VALUES;
                List<PieceUtils.EType> pieceType = null;
                // With _definePiece set, the group stays null, so only the exact type test can
                // succeed.
                if (!_definePiece && _pieceType >= 0 && _pieceType < typeList.Count)
                {
                        pieceType = typeList[_pieceType];
                }

                List<IPiece> possibilities = new List<IPiece>();
                for (int i = 0; i < logicBoard.Columns; ++i)
                {
                        for (int j = 0; j < logicBoard.Rows; ++j)
                        {
                                PiecePosition position = new PiecePosition(i, j);
                                IPiece pieceLogic = logicBoard.GetPiece(position);
                                PieceUtils.EType type = PieceUtils.ToEnum(pieceLogic);

                                // get specific viking
                                bool customNameOk = true;
                                if (_defineName)
                                {
                                        LogicVikingPiece viking = pieceLogic as LogicVikingPiece;
                                        customNameOk = (viking != null && viking.VikingData.Name == _name);
                                }

                                // For example, with _definePiece false and _pieceType 1, a cell
                                // matches when its type is in the second list of
                                // K_PIECES_TYPES_VALUES and, if _defineName is set, it is a viking
                                // with that name.
                                if ((_definePiece && type == _piece && customNameOk)
                                    || (pieceType != null && pieceType.Contains(type) && customNameOk))
                                {
                                        possibilities.Add(pieceLogic);
                                }
                        }
                }

                if (possibilities.Count > 0)
                {
                        // When several pieces qualify, the one at the index K10Random.Less returns
                        // for the count is chosen, so repeated calls may name different pieces.
                        return possibilities[K10Random.Less(possibilities.Count)];
                }
                return null;

        }

        public override string ToString()
        {
                return "[SceneDialogActor:" + (_define
                               ? ((_defineName ? " " + _name : string.Empty)
                                    + (_pieceType >= 0 ? " " + PieceUtils.K_PIECES_TYPES_KEYS[_pieceType] : string.Empty)
                                    + (_definePiece ? " " + _piece.ToString() : string.Empty))
                               : string.Empty) + "]";
        }
}
#endregion

/// <summary>
/// Lets a board piece view act as the speaker while the DialogActor that created it still handles
/// beep timing. Its instance is itself, and it never randomizes.
/// </summary>
public class SceneDialogActor : ITransformPositionProvider, IDialogActor
{
        private PieceView _view;
        private DialogActor _actor;

        public SceneDialogActor(PieceView view, DialogActor actor)
        {
                _view = view;
                _actor = actor;
        }

        public float BallonDelay
        {
                get { return _actor.BallonDelay; }
        }

        public bool Randomize
        {
                get { return false; }
        }

        public IDialogActor RequestInstance()
        {
                return this;
        }

        /// <summary>
        /// No animator is driven here, so appearing, being killed and talking leave the piece view
        /// untouched.
        /// </summary>
        public void Apear()
        {
        }

        public void Kill()
        {
        }

        public void SetTalking(bool talking)
        {
        }

        public void NotifyNewLine(bool hasVoice)
        {
                _actor.NotifyNewLine(hasVoice);
        }

        public void NotifyGlyph()
        {
                _actor.NotifyGlyph();
        }

        public Vector3? Position
        {
                get { return _view.transform.position; }
        }
}

/// <summary>
/// Scene speaker that sets an Animator's IsActive and IsTalking flags and plays a beep per glyph
/// while the current line has no voice.
/// </summary>
public class DialogActor : MonoBehaviour, ITransformPositionProvider, IDialogActor
{
        [SerializeField]
        private Transform _talkPoint;

        [SerializeField]
        private bool _forceRandom;

        [SerializeField]
        private PieceFinderDefinition _piece;


        private Animator _animator;

        [SerializeField]
        private float _ballonDelay = 0.25f;

        [SerializeField]
        private RandomClipFX _beepSound = new RandomClipFX();


        private bool _playBeep = true;

        /// <summary>
        /// Time before which no new beep starts; float.MinValue lets the first glyph beep at once.
        /// </summary>
        private float _nextBeep = float.MinValue;
        


        /// <summary>
        /// Uses the talk point when one is assigned, otherwise this object's own position.
        /// </summary>
        Vector3? ITransformPositionProvider.Position
        {
                get { return _talkPoint != null ? _talkPoint.position : transform.position; }
        }

        public Transform TalkPoint
        {
                get { return _talkPoint ?? transform; }
        }

        public float BallonDelay
        {
                get { return _ballonDelay; }
        }

        public bool Randomize
        {
                get { return _forceRandom; }
        }

        private void Awake()
        {
                _animator = GetComponentInChildren<Animator>();
        }

        

        public void Apear()
        {
                if (_animator != null)
                {
                        _animator.SetBool("IsActive", true);
                }
        }

        /// <summary>
        /// Clears IsActive so the animator can play its exit, then KillDelay waits for the Out
        /// state before destroying the object.
        /// </summary>
        public void Kill()
        {
                if (_animator != null)
                {
                        _animator.SetBool("IsActive", false);
                }

                StartCoroutine(KillDelay());
        }

        public void SetTalking(bool talking)
        {
                if (_animator != null)
                {
                        _animator.SetBool("IsTalking", talking);
                }
        }

        /// <summary>
        /// A voiced line turns glyph beeps off until a line without voice arrives.
        /// </summary>
        public void NotifyNewLine(bool hasVoice)
        {
                _playBeep = !hasVoice;
        }

        public void NotifyGlyph()
        {
                if (_playBeep && _nextBeep < Time.time)
                {
                        AudioSource beep = _beepSound.PlaySomeClip();
                        _nextBeep = Time.time;
                        if (beep != null)
                        {
                                // Waits for the clip length divided by the lowest configured
                                // pitch, floored at 0.001, because a lower pitch plays longer. For
                                // example, a 0.2 s clip with MinPitch 0.5 blocks beeps for 0.4 s.
                                // A missing clip counts as 0.1 s and a missing configuration as
                                // pitch 1.
                                _nextBeep += (beep.clip != null ? beep.clip.length : 0.1f) / (_beepSound.Configuration != null ? Mathf.Max(_beepSound.Configuration.MinPitch, 0.001f) : 1.0f);
                        }
                }
        }

        public IDialogActor RequestInstance()
        {
                Debug.Log("RequestInstance");
                PieceView view = _piece.GetPieceView();
                
                if (view != null)
                {
                        return new SceneDialogActor(view, this);
                }
                
                // The fallback is a fresh copy of this whole GameObject, and the caller receives
                // its DialogActor component.
                GameObject instancedActor = Object.Instantiate(gameObject) as GameObject;
                return instancedActor.GetComponent<DialogActor>();
        }

        private IEnumerator KillDelay()
        {
                // Checks animator layer 0 once per frame; with no animator the loop is skipped and
                // the object is destroyed at once.
                while (_animator != null && !_animator.GetCurrentAnimatorStateInfo(0).IsName("Out"))
                {
                        yield return null;
                }

                Object.Destroy(gameObject);
        }
}
