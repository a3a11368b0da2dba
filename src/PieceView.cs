/*
 * Draws a logic piece on the board and keeps the drawing in step with it. Setting LogicPiece
 * subscribes to the piece's status, swap, damage and death events. Update then moves the view
 * along swaps, feeds queued notifications, recomputes sorting order from the board cell and fades
 * sprites hidden by fog. Focus calls retarget a color animator whose value updates recolor sprites
 * and texts. Damage and swaps are routed through the board's view stack, and
 * PieceNotificationQueue spawns floating text prefabs either at once or one at a time from its
 * queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class PieceNotificationQueue {
	private class MessageEntry {
		private string _textCode;
		private string _animationTrigger;

		public MessageEntry(string _textCode, string _animationTrigger = null) {
			this._textCode = _textCode;
			this._animationTrigger = _animationTrigger;
		}

		public void Set(GameObject go) {
			go.GetComponentInChildren<tk2dTextMesh>().SetLocalizedText(_textCode);
			if (_animationTrigger != null) {
				go.GetComponentInChildren<Animator>().SetTrigger(_animationTrigger);
			}
		}
	}

	/// <summary>
	/// The text prefab is loaded on first play and shared by every queue.
	/// </summary>
	static UnityEngine.Object _RESOURCE;

	Vector3 _pos;
	/// <summary>
	/// Starts far in the past so the first queued message plays on the first update.
	/// </summary>
	float m_lastMessage = -float.MaxValue;

	List<MessageEntry> m_messages = new List<MessageEntry>();

	public void EnqueueTextMessage(string message, string animationTrigger = null) {
		m_messages.Add(new MessageEntry(message, animationTrigger));
	}

	public void PlayMessageNow(string message, string animationTrigger = null) {
		Play(new MessageEntry(message, animationTrigger));
	}

	public void Update(Vector3 pos) {
		_pos = pos;
		// At most one message leaves the queue per update, and only after more than 0.5 s since
		// the last one; e.g. three messages enqueued together appear at about 0, 0.5 and 1 s.
		if (m_messages.Count > 0 && m_lastMessage + 0.5f < Time.time) {
			Play(m_messages[0]);
			m_messages.RemoveAt(0);
			m_lastMessage = Time.time;
		}
	}

	void Play(MessageEntry msg) {
		if (_RESOURCE == null) {
			_RESOURCE = Resources.Load("NewFX/TextFX");
		}
		// Messages spawn at the position given to the latest Update call.
		GameObject inst = (GameObject)GameObject.Instantiate(_RESOURCE, _pos, Quaternion.identity);
		msg.Set(inst);
	}
}

public abstract class PieceView<T> : PieceView
	where T : IPiece {

	protected PieceView() {
	}

	#region implemented abstract members of PieceView

	public override bool Compatible (Type t) {
		return t == typeof(T);
	}

	#endregion
	/// <summary>
	/// Casts the stored piece to T; a piece of another type throws an InvalidCastException.
	/// </summary>
	public T SpecificLogicPiece {
		get {
			return (T)LogicPiece;
		}
	}
}

public abstract class PieceView : MonoBehaviour {
	/// <summary>
	/// Views still playing their entry; HasEnteringPieces prunes this list lazily.
	/// </summary>
	private static List<PieceView> m_enteringPieces = new List<PieceView>();

	public abstract bool Compatible(Type t);

	public float CreatedTime { get; private set; }

	[SerializeField]
	private UnityEngine.Audio.AudioMixerGroup _sfxGroup;
	public UnityEngine.Audio.AudioMixerGroup SfxGroup { get; private set; }
	public PieceNotificationQueue NotificationQueue { get; private set; }


	public const float K_TINT_FADE_SPEED = 2.5f;
	private IPiece m_piece;

	private bool m_swapping;
	[Range(0, 1)]
    public float m_grayOutFactor = 0.75f;
    protected bool m_onFocus = true; 
	protected bool m_onSecondFocus;
	public float m_walkSpeed = 5f;

	protected void CacheSpritesAndRenderers() {
		_sprites = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
		_texts = gameObject.GetComponentsInChildren<TextMeshColorForAnimator>(true);
		_renderers = gameObject.GetComponentsInChildren<Renderer>(true);
	}

	private IEnumerator NextFrame(Action act) {
		yield return null;
		act();
	}

	public IPiece LogicPiece {
		get {
			return m_piece;
		}
		// Statuses already on the piece are replayed one frame later through NextFrame, while new
		// ones arrive through OnAddStatus.
		set {
			m_piece = value;
			m_piece.OnAddStatus.Register(AddStatusFX);
			var pscon = m_piece.Status;
			for (int i = 0; i < pscon.Count; i++) {
				var st = pscon[i];
				StartCoroutine(NextFrame(() => AddStatusFX(st)));
			}
			if (m_piece is LogicPiece) {
				((LogicPiece)m_piece).OnPieceSwapped.Register(Swap);
				if (m_piece.IsMonster || m_piece.IsViking) {
					((LogicPiece)m_piece).OnDamageTaken.Register(DamageShower);
				}
				// Hiding after death is queued after the tick with no stack delay, then waits
				// DeathHideTime before disabling renderers.
				LogicPiece.Life.OnDeath.Register((new StackEventSelfRegister(ELinkPlayMoment.POS_TICK, 0f, HideDeathDelay)));
			}
		}
	}

	void AddStatusFX(IPieceStatusInstance status) {
		Guaranteed<PieceStatusView>.Instance.TryCreate(status);
		// A frozen status blocks animation through the semaphore until it expires; the semaphore's
		// state change toggles Animator.enabled via CanAnimStateChange.
		if (status.Status is ItemFactory.IceRifleItem.FrozenStatus) {
			_canAnim.Block(status);
			status.OnExpiration.Register(() => {
				Debug.Log("Block Animation");
				_canAnim.Release(status);
			});
		}
	}

	protected static void NotifyEnter(PieceView piece) {
		if (!m_enteringPieces.Contains(piece)) {
			m_enteringPieces.Add(piece);
		}
	}

	protected static void NotifyEnterFinish(PieceView piece) {
		m_enteringPieces.Remove(piece);
	}

	public static bool HasEnteringPieces {
		get {
			// Walks backwards so removals do not skip entries; destroyed views and views whose
			// Entered is true are dropped. The base Entered is always true, so views that do not
			// override it are pruned at the first query.
			for (int i = (m_enteringPieces.Count - 1); i >= 0; i--) {
				if (m_enteringPieces[i] == null || m_enteringPieces[i].Entered) {
					m_enteringPieces.RemoveAt(i);
				}
			}

			return (m_enteringPieces.Count > 0);
		}
	}

	protected virtual bool Entered {
		get {
			return true;
		}
	}

	private Semaphore _canAnim = new Semaphore();

	public Animator Animator {
		get {
			if (_animator == null) {
				_animator = GetComponentInChildren<Animator>(true);
			}
			return _animator;
		}
		set { _animator = value; }
	}
	
	private void CanAnimStateChange(bool anim) {
		if (Animator != null) {
			Animator.enabled = anim;
		}
	}

	[SerializeField, Range(0, 12)]
	private float _deathHideTime = 0.3f;
	public virtual float DeathHideTime {
		get {
			return _deathHideTime;
		}
	}

	int _damage = 0;
	bool _doNotUpdateDepth = false;

	bool _enqueeDamageUI = false;

	protected virtual void Awake() {
		_canAnim.OnStateChange.Register(CanAnimStateChange);
		CacheSpritesAndRenderers();
		NotificationQueue = new PieceNotificationQueue();
		CreatedTime = Time.time;
		// Color power starts at 1, and each value update recolors sprites and texts through
		// UpdateColor.
		_colorPower.Updater = new UpdaterOnDemand(this);
		_colorPower.Start(1);
		_colorPower.OnValueUpdate.Register(UpdateColor);
	}

	public void DoNotUpdateDepth() {
		_doNotUpdateDepth = true;
	}

	protected void Start() {
		CanAnimStateChange(_canAnim.Free);
		// Without a logic piece, the view runs its demonstration coroutine instead of the game
		// setup.
		if (m_piece != null) {
			InitPieceLogic();
		} else {
			StartCoroutine(PieceDemonstration());
		}
	}

	protected void HideDeathDelay() {
		HideDeathDelay(DeathHideTime);
	}

	protected void HideDeathDelay(float delay) {
		StartCoroutine(DeathHideDelay(delay));
	}

	IEnumerator DeathHideDelay(float delay) {
		yield return new WaitForSeconds(delay);
		Hide();
	}

	int _lastPositionDepth = int.MinValue;
	SpriteRenderer[] _sprites;
	TextMeshColorForAnimator[] _texts;
	Renderer[] _renderers;
	Animator _animator;

	protected abstract void InitPieceLogic();

	protected abstract IEnumerator PieceDemonstration();

	private FloatAnimator _colorPower = new FloatAnimator(0, 1, 5, 5, 5);

	protected virtual void Update() {
		if (m_swapping) {
			Vector3 toPos = Guaranteed<CBoard>.Instance.GetCellPosition(LogicPiece.Position);
			// Progress grows by m_walkSpeed per second and is clamped to 1. At the default speed
			// of 5 the move takes 0.2 s, the same 1/m_walkSpeed duration that Swap queues. The
			// frame after progress reaches 1 snaps to the target and ends the swap.
			if (m_accumulatedDelta < 1f) {
				m_accumulatedDelta += m_walkSpeed * Time.deltaTime;
				if (m_accumulatedDelta > 1) {
					m_accumulatedDelta = 1;
				}
				transform.position = Vector3.Lerp(m_initialPosition, toPos, m_accumulatedDelta);
			} else {
				transform.position = toPos;
				m_swapping = false;
				m_accumulatedDelta = 0;
				m_initialPosition = transform.position;
			}
		} else {
			// While idle, the start point tracks the current position, so a swap lerps from
			// wherever the piece stood.
			m_initialPosition = transform.position;
		}

		NotificationQueue.Update(transform.position);

		UpdateNGUIDepthAndColor();
		UpdateAlpha();
	}

	private GameObject CreateSprite() {
		GameObject prefab = (GameObject)Resources.Load("DragCellEmptyPrefab");
		GameObject inst = (GameObject)Instantiate(prefab);
		inst.transform.position = transform.position;
		return inst;
	}

	public void SetOnFocus(bool onFocus) {
		m_onFocus = onFocus;
		UpdateColorPower();
	}

	void UpdateColorPower() {
        // Focus gives 1, second focus about 0.5 (0.25 + 0.75 × 0.3333) and neither gives 0.25;
        // focus takes precedence over second focus.
        _colorPower.SetDesire(Mathf.Lerp(0.25f, 1f, m_onFocus ? 1f : m_onSecondFocus ? 0.3333f : 0));
    }

	public void SetOnSecondFocus(bool onSecondFocus) {
		m_onSecondFocus = onSecondFocus;
		UpdateColorPower();
	}

	private GameObject m_sprite;

	private void UpdateAlpha() {
		if (m_piece == null) {
			return;
		}
		// Pieces on fogged cells get alpha 0 on every sprite and text, others alpha 1; sprites
		// lacking a SpriteColorControl get one added.
		var ghost = FogLogic.Has(m_piece.Position);
		for (int i = 0; i < _sprites.Length; i++) {
			SpriteRenderer r = _sprites[i];
			if (r == null) {
				continue;
			}
			SpriteColorControl spriteColor = r.gameObject.GetComponent<SpriteColorControl>();
			if (spriteColor == null) {
				spriteColor = r.gameObject.AddComponent<SpriteColorControl>();
			}
			spriteColor.SetAlpha(ghost ? 0 : 1);
		}
		for (int i = 0; i < _texts.Length; i++) {
			TextMeshColorForAnimator r = _texts[i];
			if (r == null) {
				continue;
			}
			r.SetAlpha(ghost ? 0 : 1);
		}
	}

	private void UpdateColor(float colorPower) {
		for (int i = 0; i < _sprites.Length; i++) {
			SpriteRenderer r = _sprites[i];
			if (r == null) {
				continue;
			}
			SpriteColorControl spriteColor = r.gameObject.GetComponent<SpriteColorControl>();
			if (spriteColor == null) {
				spriteColor = r.gameObject.AddComponent<SpriteColorControl>();
			}
			spriteColor.SetPower(colorPower);
		}
		for (int i = 0; i < _texts.Length; i++) {
			TextMeshColorForAnimator r = _texts[i];
			if (r == null) {
				continue;
			}
			r.SetPower(colorPower);
		}
	}

	public const int INTERLAYER_GAP = 40;

	public static int DepthCalc(PiecePosition pos) {
		return DepthCalc(pos.X, pos.Y);
	}

	/// <summary>
	/// Layers are INTERLAYER_GAP apart, higher for smaller x and much higher for smaller y; e.g. x
	/// 2, y 1 gives (9 - 2) × 40 + (4 - 1) × 10 × 40 = 280 + 1200 = 1480.
	/// </summary>
	public static int DepthCalc(int x, int y) {
		int width = 10;
		int flor1 = ((width - 1) - x) * INTERLAYER_GAP;
		int flor2 = (4 - y) * width * INTERLAYER_GAP;
		return flor1 + flor2;
	}

	private PiecePosition m_nguiPositionCalculated = PiecePosition.Zero;

	public void UpdateNGUIDepthAndColor() {
		if (_doNotUpdateDepth) {
			return;
		}

		// Depth comes from the position stored on the previous call, which is updated afterwards,
		// so a new cell's order applies one call later.
		int newDepth = DepthCalc(m_nguiPositionCalculated);
		if (LogicPiece == null) {
			return;
		}

    	m_nguiPositionCalculated = LogicPiece.Position;
		if(newDepth != _lastPositionDepth) {
			for (int i = 0; i < _renderers.Length; i++) {
				var r = _renderers[i];
				// Each renderer keeps its offset within the layer; e.g. a sortingOrder of 1483
				// keeps 3, so at depth 1200 it becomes 1203.
				int fix = r.sortingOrder % INTERLAYER_GAP;
				r.sortingOrder = newDepth + fix;
			}
			_lastPositionDepth = newDepth;
		}

		// Second focus shows a cell marker prefab, created once at the piece's position; losing
		// second focus destroys it.
		if(m_onSecondFocus) {
			if(m_sprite == null) {
				m_sprite = CreateSprite();
			}	
		} else {
			Destroy(m_sprite);
		}
	}

	protected void Hide() {
		if (this != null) {
			// Only renderers on active objects are found, since inactive children are not
			// included.
			foreach (var r in GetComponentsInChildren<Renderer>()) {
				r.enabled = false;
			}
		}
	}

	private float m_accumulatedDelta;
	private Vector3 m_initialPosition;

	private void DamageShower(int damage) {
		// Damage within one tick is summed and shown once: the first hit queues EnqueueDamageUI
		// after the tick and later hits only add to the total; e.g. hits of 3 and 4 show 7.
		if (damage > 0) {
			_damage += damage;
			if (!_enqueeDamageUI) {
				var stack = Guaranteed<CBoard>.Instance.ViewStack;
				stack.AddToPosTick(new CDelegateViewDepencency(EnqueueDamageUI, 0f));
				_enqueeDamageUI = true;
			}
		}
	}

	void EnqueueDamageUI() {
		// Resetting the flag and total here lets damage in the next tick start a new popup; the
		// text appears 0.3 s later with the Damage animation trigger.
		StartCoroutine(DelayDamageFX(0.3f, _damage));
		_enqueeDamageUI = false;
		_damage = 0;
	}

	IEnumerator DelayDamageFX(float seconds, int damage) {
		yield return new WaitForSeconds(seconds);
		NotificationQueue.PlayMessageNow(DamageToTextCode(damage), "Damage");
	}

	string DamageToTextCode(int damage) {
		return "<^gC23FA11F" + damage;
	}

	private void Swap() {
		// The swap starts before the tick with a stack duration of 1/m_walkSpeed seconds, the time
		// Update needs to finish the lerp; the null check covers a view destroyed before the event
		// runs.
		Guaranteed<CBoard>.Instance.ViewStack.AddToPreTick(new CDelegateViewDepencency(() => {
				if (this == null) {
					return;
				}
				m_swapping = true;
			}, 1f / m_walkSpeed));
	}


}
