/*
 * View for a chest enemy that swaps from a chest model to a monster model. On init it uses the
 * chest animator and hides the monster. When the logic transforms, it schedules MonsterTransform
 * at PRE_TICK after the transformation delay. It also ties the open sound to death and starts a
 * random idle shake loop.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CursedChest : MonsterView<LogicCursedChestPiece>
{
	[SerializeField] private OverlapToleranceRandomClipFX _shakeSFX;
	[SerializeField] private StackRandomClipFX _openSFX;
	[SerializeField] private GameObject _chest; 
	[SerializeField] private GameObject _monster;
	private Animator _chestAnimator;
	private Animator _monsteranimator;
	[SerializeField] private float _minAnimationDelay = 5f;
	[SerializeField] private float _maxAnimationDelay = 10f; 
	[SerializeField] private float _transformationTime = 0.3f;
	
	private Animator ChestAnimator
	{
		get
		{
			// Once the chest is destroyed this returns null, which ends the shake loop and makes
			// OnHit do nothing.
			if(_chestAnimator == null && _chest != null)
			{
				_chestAnimator = _chest.GetComponentInChildren<Animator>();
			}
			
			return _chestAnimator;
		}
	}
	
	private Animator MonsterAnimator
	{
		get
		{
			if(_monsteranimator == null)
			{
				_monsteranimator = _monster.GetComponentInChildren<Animator>();
			}
			
			return _monsteranimator;
		}
	}
	
	protected override bool CanShowCreateLifeBar
	{
		// The life bar is allowed only after the logic has entered its monster phase.
		get { return base.CanShowCreateLifeBar && LogicEnemy.MonsterFase; }
	}
	
	protected override void InitPieceLogic()
	{
		base.InitPieceLogic();
		
		Animator = ChestAnimator;
		_monster.SetActive(false);
		LogicEnemy.OnTransform.Register(new StackEventSelfRegister(ELinkPlayMoment.PRE_TICK, _transformationTime, MonsterTransform));
		
		_openSFX.RegisterOnTrigger(LogicEnemy.Life.OnDeath, transform, SfxGroup);
		
		DelayShake();
	}
	
	void MonsterTransform()
	{
		if(_chest != null)
		{
			_chest.SetActive(false);
			Destroy(_chest);
		}
		
		_monster.SetActive(true);
		Animator = MonsterAnimator;
	}
	
	protected override IEnumerator PieceDemonstration()
    {
		Animator = ChestAnimator;
		_monster.SetActive(false);
		
		// Preview cycle of shake, switch to the monster, then pause; after the first pass the
		// chest is gone, so only the monster step has an effect.
		while (true)
        {
			yield return new WaitForSeconds(1f);
			
			OnHit();
			
			yield return new WaitForSeconds(0.3f);
			
			MonsterTransform();
			
			yield return new WaitForSeconds(0.6f);
		}
	}
	
	void OnHit()
    {
		Animator animator = ChestAnimator;
		
		if(animator != null)
        {
			animator.SetTrigger ("Shake");
		}
	}
	
	void Shake()
	{
		Animator animator = ChestAnimator;
		
		if(animator != null)
		{
			animator.SetTrigger ("Shake");
			if(_shakeSFX != null)
			{
				_shakeSFX.PlayUnrepeated(transform.position);
			}
			// Reschedules only while the chest animator exists, so the loop stops after
			// transformation.
			DelayShake();
		}
	}
	
	private void DelayShake()
	{
		float delay = UnityEngine.Random.Range(_minAnimationDelay,_maxAnimationDelay);
		Invoke("Shake",delay);
	}
}
