/*
 * View for the chest piece. On init it links the open sound and two deferred reactions to the
 * logic piece's death: a shake after _hitTakenLockTime and HideDeathDelay after _deathLockTime. It
 * also starts an idle loop. DelayShake schedules Shake by name through Invoke, and Shake plays the
 * animation and sound and then schedules itself again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class CChestPieceView : PieceView<CLogicChestPiece> 
{
    const string K_BASE_LAYER = "Base Layer";
	#region s_hashID
	static int s_shakeHash = Animator.StringToHash(string.Format("{0}.Shake" , K_BASE_LAYER));
	#endregion s_hashID

	[SerializeField] private OverlapToleranceRandomClipFX _shakeSFX;
	[SerializeField] private StackRandomClipFX m_openSFX;
	public float m_minAnimationDelay = 5f;
	public float m_maxAnimationDelay = 10f;
	
	[SerializeField] private float _hitTakenLockTime = 0.1f;
	[SerializeField] private float _deathLockTime = 0.3f;
	
	protected override void InitPieceLogic() 
	{
		m_openSFX.RegisterOnTrigger(SpecificLogicPiece.Life.OnDeath, transform, SfxGroup);
		// Both reactions run at POS_TICK, each held for its own lock time.
		SpecificLogicPiece.Life.OnDeath.Register(new StackEventSelfRegister(ELinkPlayMoment.POS_TICK, _hitTakenLockTime , OnHit));
		SpecificLogicPiece.Life.OnDeath.Register(new StackEventSelfRegister(ELinkPlayMoment.POS_TICK, _deathLockTime, HideDeathDelay));
		DelayShake();
	}
	
	protected override IEnumerator PieceDemonstration() 
	{
		DelayShake();
		yield return null;
	}

	private void OnHit()
	{
		Animator.SetTrigger("Shake");
	}

	private void Shake()
	{
		Animator.SetTrigger("Shake");
		_shakeSFX.PlayUnrepeated(transform.position, null);
		DelayShake();
	}

	private void DelayShake()
	{
		// With the defaults, each idle shake comes 5 to 10 seconds after the last one.
		float dShake = Random.Range(m_minAnimationDelay, m_maxAnimationDelay);
		// Invoke looks the method up by its string name, so renaming Shake silently stops the
		// loop.
		Invoke("Shake", dShake);
	}
}
