/*
 * Unity view for a viking piece. When the logic is initialised it applies customization and hat
 * data, adds life and mana component views, and ties animator flags to the logic piece's walk and
 * level-finish events. It also shows XP gains as notifications. An entry coroutine walks the model
 * from the guide's start point to its board cell, refills mana and shouts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The non-generic base lets other code refer to any viking view without knowing T.
/// </summary>
public abstract class CVikingPieceView : PieceView<LogicVikingPiece> {
}

/// <summary>
/// Narrows the logic piece to T; LogicViking is null when the logic piece is not a T.
/// </summary>
public abstract class CVikingPieceView<T> : CVikingPieceView where T : LogicVikingPiece {
	protected const string K_BASE_LAYER = "Base Layer";
	private const string K_IS_DEAD_BOOL = "IsDead";
	private const string K_WALK_BOOL = "IsWalking";
	private const string K_CAST_BOOL = "IsCasting";
	private const string K_HIT_TAKEN_TRIGGER = "TakeHit";
	private const string K_ATTACK_TRIGGER = "Attack";
	private const string K_FINISH_TRIGGER = "TeleportOut";
	private const string K_SKILL_TRIGGER = "UseSkill";
	private const string K_POTION_TRIGGER = "Pop";
	private const string K_SHOUT_TRIGGER = "Shout";

	[SerializeField]
	private OverlapToleranceRandomClipFX _stageBeginManaRegenSFX;

	/// <summary>
	/// Delay, between 0 and 2 seconds in the inspector, that is passed to HideDeathDelay when the
	/// level finishes.
	/// </summary>
	[Range(0, 2), SerializeField]
	private float _teleportHideTime = 1.3f;

	public T LogicViking { get { return LogicPiece as T; } }

	protected override void InitPieceLogic() {
		NewVikingCustomization cu = GetComponentInChildren<NewVikingCustomization>();
		if (cu != null) {
			cu.SetData(LogicViking.VikingData);
		}

		HatViewManager hVM = GetComponentInChildren<HatViewManager>(true);
		if (hVM != null) {
			hVM.SetViking(LogicViking.VikingData);
		}
        
        // Both component views go on this same GameObject. CastStart and CastStop later find the
        // mana view through GetComponentInChildren, which also searches the object itself, so they
        // depend on this step having run.
        CLifeComponentView healthLogicPart = gameObject.AddComponent<CLifeComponentView>();
        CManaComponentView manaLogicPart = gameObject.AddComponent<CManaComponentView>();
        healthLogicPart.Init(LogicViking.Life);
        manaLogicPart.Init(LogicViking.Energy);

		LogicViking.Events.OnWalkStart.Register(new StackEventSelfRegister(ELinkPlayMoment.PRE_TICK, 1.0f / m_walkSpeed, WalkStartAnimation));
		LogicViking.Events.OnWalkStop.Register(new StackEventSelfRegister(ELinkPlayMoment.PRE_TICK, 0.0f, WalkStopAnimation));

		// Walking is switched off pre-tick before the level ends; once it ends, TeleportOutHide
		// runs post-tick.
		LogicViking.Events.BeforeLevelFinished.Register(new StackEventSelfRegister(ELinkPlayMoment.PRE_TICK, 0, WalkStopAnimation));
		LogicViking.Events.OnLevelFinished.Register(new StackEventSelfRegister(ELinkPlayMoment.POS_TICK, 0, TeleportOutHide));
        // The condition keeps the listener inert once this view is destroyed, because Unity's
        // overloaded equality makes a destroyed component compare equal to null.
        LogicViking.VikingData.OnXpChange.Register(new DelegateConditionalEventListener<int>(XpShower, 
            ()=> this != null && transform != null));
        StartCoroutine(InitialAnimation());
	}

	protected void TeleportOutHide() {
		HideDeathDelay(_teleportHideTime);
	}

	protected override IEnumerator PieceDemonstration() {
		yield return null;
	}

	void XpShower(int xp) {
		// Zero or negative changes show nothing. A positive change is queued on the board's view
		// stack at post tick and shown 0.3 seconds later.
		if (xp > 0) {
			CViewStack vS = Guaranteed<CBoard>.Instance.ViewStack;
			vS.AddToPosTick(new CDelegateViewDepencency(()=>this.StartCoroutine(DelayDamageFX(0.3f, xp)), 0));
        }
	}

    IEnumerator DelayDamageFX(float seconds, int xp) {
		yield return new WaitForSeconds(seconds);
		NotificationQueue.PlayMessageNow("XpValue&<" + xp, "Xp");
    }

    IEnumerator InitialAnimation() {
		PieceView.NotifyEnter(this);
		Vector3 initialPosition = GameScenarioManager.Current.Guide.GetInitialPosition(LogicPiece.Position.Y);
		Vector3 targetPosition = Guaranteed<CBoard>.Instance.GetCellPosition(LogicPiece.Position);

		transform.position = initialPosition;

		// The walk speed is one world unit per second, so a 4-unit gap takes 4 seconds. A zero gap
		// skips the loop, and the piece already stands on its cell.
		float timeToWalk = Vector3.Distance(initialPosition, targetPosition) / 1f;
		float time = 0.0f;

		WalkStartAnimation();

		yield return null; // cede

		while (time < timeToWalk) {
			time += Time.deltaTime;

			// Clamping makes the last Lerp land exactly on the target cell instead of
			// overshooting.
			if (time > timeToWalk) {
				time = timeToWalk;
			}

			transform.position = Vector3.Lerp(initialPosition, targetPosition, time / timeToWalk);

			yield return null;
		}

		WalkStopAnimation();

		// Example: maximum 5 and current 3 give 2, so mana is refilled, the sound plays and the
		// message carries +2. A full bar shows nothing.
		int manaDiff = LogicViking.Energy.Maximum - LogicViking.Energy.Current;
		if (manaDiff > 0) {
			LogicViking.Energy.Reset(LogicViking.Energy.Maximum);

			_stageBeginManaRegenSFX.PlayUnrepeated(transform.position);
			NotificationQueue.EnqueueTextMessage("GLB<+" + manaDiff + ">NC<" + Utils.ManaSymbol);
		}

		ShoutAnimation();

		// The 1.3-second wait leaves time for the shout before the entry is reported as finished.
		yield return new WaitForSeconds(1.3f);

		PieceView.NotifyEnterFinish(this);
	}

	protected override bool Entered {
		get {
			return false;
		}
	}

	private void CastStart() {
		// The null check on this guards against the view being destroyed before a delayed call
		// arrives; every animator helper below uses the same guard.
		if (this != null && Animator != null) {
			Animator.SetBool(K_CAST_BOOL, true);
		}

		var maView = GetComponentInChildren<CManaComponentView>();
		maView.SetCastMode();
	}

	private void CastStop() {
		if (this != null && Animator != null) {
			Animator.SetBool(K_CAST_BOOL, false);
		}

		var maView = GetComponentInChildren<CManaComponentView>();
		maView.RemoveCastMode();
	}

	private void WalkStartAnimation() {
		if (this != null && Animator != null) {
			Animator.SetBool(K_WALK_BOOL, true);
		}
	}

	private void WalkStopAnimation() {
		if (this != null && Animator != null) {
			Animator.SetBool(K_WALK_BOOL, false);
		}
	}

	private void LevelFinishedAnimation() {
		if (this != null && Animator != null) {
			Animator.SetTrigger(K_FINISH_TRIGGER);
		}
	}

	public void PopAnimation() {
		if (this != null && Animator != null) {
			Animator.SetTrigger(K_POTION_TRIGGER);
		}
	}

	private void ShoutAnimation() {
		if (this != null && Animator != null) {
			Animator.SetTrigger(K_SHOUT_TRIGGER);
		}
	}

}
