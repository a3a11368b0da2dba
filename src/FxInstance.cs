/*
 * Describes one inspector-configured effect (particle prefab, sound, floating notification,
 * animator parameter change or timing lock) and plays it when triggered. The trigger methods
 * return actions that capture a fallback position. When run, those actions go through
 * PlayFxTrigger, which either plays at once or schedules the play on the board's view stack,
 * before or after its tick depending on the sign of _time. Play dispatches on the effect type, and
 * each branch checks its reference and target, then defers the real work to a coroutine on the
 * board that waits _delay, or a positive _time when synced. The generic subclass adds an abstract
 * Start for binding to piece events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class FxInstance
{
	public enum EFx
	{
		FX,
		SFX,
		Notification,
		Animaton,
		Lock,
		SFX_Fake
	}

	[SerializeField] private EFx _fxType;
	[SerializeField] private UnityEngine.Object _reference;
	[Range(0,2)]
	[SerializeField] private float _delay;
	[SerializeField] private bool _syncWithStack;
	[SerializeField, Range(-2, 2)] private float _time;
	[SerializeField] private int _intProp;
	[SerializeField] private int _int2Prop;
	[SerializeField] private float _floatProp;
	[SerializeField] private string _stringProp;
	[SerializeField] private bool _boolProp;
	[SerializeField] private bool _bool2Prop;

	/// <summary>
	/// No-op action for lock stack events, so they carry only a duration.
	/// </summary>
	private static readonly Action NULL_ACT = () => {
	};

	private ELinkPlayMoment PlayMoment {
		get {
			return (_time < 0f) ? ELinkPlayMoment.PRE_TICK : ELinkPlayMoment.POS_TICK;
		}
	}

	/// <summary>
	/// backupPos is used whenever the transform's position cannot be read.
	/// </summary>
	protected void PlayFxTrigger (Transform transform, Vector3? backupPos) {
		// A lock plays nothing: it adds an empty stack event lasting |_time|, before the tick when
		// _time is negative and after it otherwise, so a _time of exactly 0 goes after the tick.
		if (_fxType == EFx.Lock) {
			var pre = _time < 0f;
			var hookRegister = new StackEvent(Mathf.Abs(_time), NULL_ACT);
			var stack = Guaranteed<CBoard>.Instance.ViewStack;
			if (pre) {
				stack.AddToPreTick(hookRegister);
			} else {
				stack.AddToPosTick(hookRegister);
			}
		} else {
			if (_syncWithStack) {
				// Unlike the lock branch, a _time of about zero counts as before the tick; e.g.
				// -0.3 and 0 go pre-tick with durations 0.3 and 0, while 0.3 goes post-tick.
				var pre = _time < 0f || Mathf.Approximately(_time, 0f);
				var hookRegister = new StackEvent(Mathf.Abs(_time), () => {
					if (transform == null) {
						Debug.LogWarning(string.Format("Transform was null and we use old backuped position on \"{0}\" effect", this));
					}
					var v = backupPos;
					// The position is read when the stack event runs, not when it was queued, so a
					// piece that moved in between plays at its new place.
					try {
						v = transform.position;
					} catch (Exception e) {
						Debug.LogWarning("Cant get current tranform position on fx" + this + ": " + e);
					}
					Play(transform, v);
				});

				var stack = Guaranteed<CBoard>.Instance.ViewStack;
				if (pre) {
					stack.AddToPreTick(hookRegister);
				} else {
					stack.AddToPosTick(hookRegister);
				}

			} else {
				var pos = backupPos;
				try {
					pos = transform.position;
				} catch (Exception e) {
					Debug.LogWarning("Cant get current tranform position " + this + ": " + e);
				}
				Play(transform, pos);
			}
		}
	}

	/// <summary>
	/// Plays at a cell's board position with no transform, so effect kinds that need a transform
	/// warn and stop.
	/// </summary>
	public void TriggerPos(PiecePosition pos) {
		var b = Guaranteed<CBoard>.Instance;
		Debug.Log("TriggerPos: "+ pos + " -> " + b.GetCellPosition(pos));
		PlayFxTrigger(null, b.GetCellPosition(pos));
	}

	public Action TriggerLaneCenter(Transform transform) {
		if (transform != null) {
			try {
				// The captured position has x set to zero, e.g. (3.2, 1, 0) becomes (0, 1, 0); the
				// action then plays there with no transform.
				var pos = transform.position;
				pos.x = 0;
				return () => {
					PlayFxTrigger(null, pos);
				};
			} catch (Exception e) {
				Debug.LogWarning("Cant play FX because Transform is null " + this + ":" + e);
			}
		}
		Debug.LogWarning("Cant play FX(" + this + ") because Transform is null");
		return () => {
		};
	}

	public Action Trigger(Transform transform) {
		if (transform != null) {
			try {
				// The position at the moment the action is built is the fallback handed to
				// PlayFxTrigger if the transform cannot be read later.
				Vector3 pos = transform.position;
				return () => {
					PlayFxTrigger(transform, pos);
				};
			} catch (Exception e) {
				Debug.LogWarning("Cant play FX because Transform is null " + this + ":" + e);
			}
		}
		Debug.LogWarning("Cant play FX(" + this + ") because Transform is null");
		return () => {
		};
	}

	/// <summary>
	/// Delayed plays run as coroutines on the board component, so they keep running if the
	/// triggering piece's object is destroyed.
	/// </summary>
	private MonoBehaviour Delayer {
		get {
			return Guaranteed<CBoard>.Instance;
		}
	}

	public enum EAnimationFx {
		SetTrigger,
		SetBool,
		SetInt,
		SetFloat
	}

	/// <summary>
	/// Lock has no case here and plays nothing.
	/// </summary>
	public void Play(Transform transform, Vector3? pos) {
		switch (_fxType) {
		case EFx.FX:
			InstantiateFX(transform, pos);
			break;
		case EFx.SFX:
			InstantiateSFX(transform, pos);
			break;
		case EFx.Notification:
			InstantiateNotification(transform);
			break;
		case EFx.Animaton:
			InstantiateAnimaton(transform);
			break;
		case EFx.SFX_Fake:
			FakeSFX();
			break;
		}
	}

	private void DelayedPlay(Action act) {
		Delayer.StartCoroutine(DelayedPlayCourrotine(act));
	}

	/// <summary>
	/// Synced effects wait _time seconds, and only when it is positive, instead of _delay; e.g.
	/// _time 0.5 waits 0.5 s, while _time -0.5 waits none.
	/// </summary>
	private IEnumerator DelayedPlayCourrotine(Action act) {
		if (!_syncWithStack) {
			yield return new WaitForSeconds(_delay);
		} else {
			if (_time > 0f)
				yield return new WaitForSeconds(_time);
		}
		act();
	}

	private void FakeSFX() {
		var fx = _reference as OverlapToleranceRandomClipFX;
		if (fx != null) {
			fx.Fake();
		}
	}

	private void InstantiateSFX(Transform transform, Vector3? pos) {
		// _boolProp selects a gendered sound picked from the viking data of the piece on
		// transform, so this branch needs a viking piece view; otherwise _reference is played
		// directly.
		if (_boolProp) {
			var genderData = _reference as GenderOverlapToleranceRandomClipFX;
			if (genderData == null) {
				Debug.LogWarning("InstantiateSFX(" + this + ") genderData is Null");
				return;
			}

			if (transform == null) {
				Debug.LogWarning("InstantiateSFX(" + this + ") transform is Null");
				return;
			}

			var viking = transform.gameObject.GetComponent<CVikingPieceView>();
			if (viking == null) {
				Debug.LogWarning("InstantiateSFX(" + this + ") viking is Null");
				return;
			}

			var vikingData = viking.SpecificLogicPiece.VikingData;
			if (vikingData == null) {
				Debug.LogWarning("InstantiateSFX(" + this + ") vikingData is Null");
				return;
			}

			var soundFX = genderData.GetSFX(vikingData);
			if (soundFX == null) {
				Debug.LogWarning("InstantiateSFX(" + this + ") soundFX is Null");
				return;
			}
			DelayedPlay(() => {
				// Without a position the sound plays at the world origin.
				soundFX.PlayUnrepeated(pos.HasValue ? pos.Value : Vector3.zero, null);
			});
		} else {
			var soundFX = _reference as OverlapToleranceRandomClipFX;
			if (soundFX == null) {
				Debug.LogWarning("InstantiateSFX(" + this + ") soundFX is Null");
				return;
			}
			DelayedPlay(() => {
				soundFX.PlayUnrepeated(pos.HasValue ? pos.Value : Vector3.zero, null);
			});
		}
	}

	private void InstantiateNotification(Transform transform) {
		if (transform == null) {
			Debug.LogWarning("InstantiateNotification(" + this + ") transform is Null");
			return;
		}

		var piece = transform.GetComponent<PieceView>();
		if (piece == null) {
			Debug.LogWarning("InstantiateNotification(" + this + ") piece is Null");
			return;
		}

		DelayedPlay(() => {
			piece.NotificationQueue.EnqueueTextMessage(_stringProp);
		});
	}

	private void InstantiateAnimaton(Transform transform) {
		if (transform == null) {
			Debug.LogWarning("InstantiateAnimaton(" + this + ") transform is Null");
			return;
		}

		var piece = transform.GetComponent<PieceView>();
		if (piece == null) {
			Debug.LogWarning("InstantiateAnimaton(" + this + ") piece is Null");
			return;
		}

		var animator = piece.Animator;
		if (animator == null) {
			Debug.LogWarning("InstantiateAnimaton(" + this + ") animator is Null");
			return;
		}

		// _intProp holds the EAnimationFx index: 0 sets a trigger, 1 a bool from _boolProp, 2 an
		// integer from _int2Prop and 3 a float from _floatProp, each on the parameter named by
		// _stringProp; other values do nothing.
		switch ((EAnimationFx)_intProp) {
		case EAnimationFx.SetTrigger:
			DelayedPlay(() => {
				animator.SetTrigger(_stringProp);
			});
			break;
		case EAnimationFx.SetBool:
			DelayedPlay(() => {
				animator.SetBool(_stringProp, _boolProp);
			});
			break;
		case EAnimationFx.SetInt:
			DelayedPlay(() => {
				animator.SetInteger(_stringProp, _int2Prop);
			});
			break;
		case EAnimationFx.SetFloat:
			DelayedPlay(() => {
				animator.SetFloat(_stringProp, _floatProp);
			});
			break;
		}
	}

	private void InstantiateFX(Transform transform, Vector3? pos) {
		var prefab = _reference as GameObject;
		if (prefab == null) {
			Debug.LogWarning("InstantiateFX(" + this + ") prefab is Null");
			return;
		}

		DelayedPlay(() => {
			// _boolProp parents the instance to transform and _bool2Prop adjusts its scale. Either
			// flag needs the transform, which is checked at play time since it may be gone after
			// the delay.
			if (_boolProp || _bool2Prop) {
				if (transform == null) {
					Debug.LogWarning("Transform is null on " + this + " cant create fx without transform");
					return;
				}
			}
			// With neither transform nor position, the prefab spawns at its own stored pose;
			// otherwise it spawns at the transform's position, falling back to pos.
			var inst = (transform == null && !pos.HasValue) ? (GameObject)GameObject.Instantiate(prefab) : (GameObject)GameObject.Instantiate(prefab, transform != null ? transform.position : pos.Value, Quaternion.identity);
			if (_boolProp) {
				inst.transform.parent = transform;
				// Parented instances get a local scale of one; unparented ones copy the
				// transform's world scale.
				if (_bool2Prop && transform != null) {
					inst.transform.localScale = Vector3.one;
				}
			} else {
				if (_bool2Prop && transform != null) {
					inst.transform.localScale = transform.lossyScale;
				}
			}
			// The instance lives as long as its longest particle system; with none, the life is 0.
			var maxDuration = 0f;
			foreach (var p in inst.GetComponentsInChildren<ParticleSystem>()) {
				maxDuration = Mathf.Max(maxDuration, p.duration);
			}

			inst.AddComponent<DelayedDestroy>()._life = maxDuration;
		});
	}

	public override string ToString () {
		return string.Format ("[FxInstance:{0}]", _fxType);
	}
}

[Serializable]
public abstract class FxInstance<T> : FxInstance where T : IPiece
{
    [SerializeField]
    private string _eventName;

    /// <summary>
    /// Subclasses register this effect's triggers on the piece's events; t supplies the target and
    /// the fallback position.
    /// </summary>
    public abstract void Start(T piece, UnityEngine.Transform t);
}
