/*
 * View for a lever. It tints its listed sprites with the door palette by lever ID, so it matches
 * doors with the same ID. It also plays a sound on hit and, after _deathLockTime at POS_TICK, the
 * hit animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeverPiece : PieceView<LogicLeverPiece> 
{	
	const string K_HIT_TAKEN_TRIGGER = "HitTaken";
	
	[SerializeField] private StackRandomClipFX _onHitTakenSFX;
	[SerializeField] private List<SpriteRenderer> _colorPieces = new List<SpriteRenderer>();
	[SerializeField] private float _deathLockTime = 0.5833333f;
	
	protected override void InitPieceLogic()
	{
		for(int i=0; i<_colorPieces.Count; i++)
		{
			SpriteRenderer spr = _colorPieces[i];
			SpriteColorControl spriteColor = SpriteColorControl.Get(spr);
			spriteColor.SetBaseVikingColor(DoorPiece.GetIdColor(SpecificLogicPiece.ID));
		}

		_onHitTakenSFX.RegisterOnTrigger(SpecificLogicPiece.OnHitTaken, transform, SfxGroup);
		SpecificLogicPiece.OnHitTaken.Register(new StackEventSelfRegister(ELinkPlayMoment.POS_TICK, _deathLockTime , HitAnimation));
	}
	
	protected override IEnumerator PieceDemonstration() 
	{
		yield return null;
	}
	
	private void HitAnimation()
	{
		// The overloaded null check skips the trigger if the view was destroyed before the
		// deferred call ran.
		if (this != null && Animator != null)
			Animator.SetTrigger(K_HIT_TAKEN_TRIGGER);
	}
}
