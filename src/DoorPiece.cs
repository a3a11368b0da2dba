/*
 * View for a door. It tints its listed sprites by the door ID and links sounds to the hit and open
 * events. Hit and open animations run deferred at POS_TICK, each after its own lock time.
 * GetIdColor is public and shared with LeverPiece, so a lever and a door with the same ID get the
 * same tint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoorPiece : PieceView<LogicDoorPiece> 
{	
	const string K_HIT_TAKEN_TRIGGER = "HitTaken";
	const string K_DEATH_TRIGGER = "Death";
	
	[SerializeField] private StackRandomClipFX _onHitTakenSFX;
	[SerializeField] private StackRandomClipFX _onOpenSFX;
	[SerializeField] private List<SpriteRenderer> _colorPieces = new List<SpriteRenderer>();
	[SerializeField] private float _hitTakenLockTime = 0.1f;
	[SerializeField] private float _deathLockTime = 0.8333333f;
	
	/// <summary>
	/// One tint per ID from 0 to 9. Each tint is a base hue mixed with white, or with black for the
	/// first one.
	/// </summary>
	static readonly Color[] S_COLORS =
		new Color[]
	{
		Color.Lerp(Color.white, Color.black, 0.1f),
		Color.Lerp(Color.green, Color.white, 0.2f),
		Color.Lerp(Color.blue, Color.white, 0.2f),
		Color.Lerp(Color.red, Color.white, 0.2f),
		Color.Lerp(Color.yellow, Color.white, 0.25f),
		Color.Lerp(Color.cyan, Color.white, 0.25f),
		Color.Lerp(Color.magenta, Color.white, 0.25f),
		Color.Lerp(Color.black, Color.white, 0.25f),
		Color.Lerp(new Color(1,0.3f,0), Color.white, 0.25f),
		Color.Lerp(new Color(1,0,0.2f), Color.white, 0.2f)		
	};

	protected override void InitPieceLogic()
	{
		// Every listed sprite gets the same base color, taken from this door's ID.
		for(int i=0; i<_colorPieces.Count; i++)
		{
			SpriteRenderer spr = _colorPieces[i];
			SpriteColorControl spriteColor = SpriteColorControl.Get(spr);
			spriteColor.SetBaseVikingColor(GetIdColor(SpecificLogicPiece.ID));
		}

		_onHitTakenSFX.RegisterOnTrigger(SpecificLogicPiece.OnHitTaken, transform, SfxGroup);
		_onOpenSFX.RegisterOnTrigger(SpecificLogicPiece.Life.OnDeath, transform, SfxGroup);
		
		// The open animation is keyed to OnOpen, which is the logic piece's death event.
		LogicPiece.OnHitTaken.Register(new StackEventSelfRegister(ELinkPlayMoment.POS_TICK, _hitTakenLockTime , HitAnimation));
		((LogicDoorPiece)LogicPiece).OnOpen.Register(new StackEventSelfRegister(ELinkPlayMoment.POS_TICK, _deathLockTime , DeathAnimation));
	}
	
	protected override IEnumerator PieceDemonstration() 
	{
		yield return null;
	}
	
	public static Color GetIdColor(int id)
	{
		// Example: id 3 gives red moved 20% toward white. Any id outside 0 to 9, such as -1 or 10,
		// gives black.
		if (id >= 0 && id < S_COLORS.Length)
			return S_COLORS[id];
		return Color.black;
	}
	
	private void HitAnimation()
	{
		// Unity's overloaded null check skips the trigger if the view was destroyed before the
		// deferred call ran.
		if (this != null && Animator != null)
			Animator.SetTrigger(K_HIT_TAKEN_TRIGGER);
	}
	
	private void DeathAnimation()
	{
		if (this != null && Animator != null)
			Animator.SetTrigger(K_DEATH_TRIGGER);
	}
}
