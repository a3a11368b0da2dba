/*
 * Boss view that shows the countdown to the next attack on a child text mesh each frame and, once
 * the logic reports a real death, drops the counter and keeps the body visible for longer.
 */
using System.Collections;
using UnityEngine;

public class BeastSnail : MonsterView<LogicBeastSnailPiece>
{
	private tk2dTextMesh _counter;
	private bool _realDeath = false;
	[SerializeField, Range(0f, 12f)] private float _realDeathHideTime = 6f;
	
	public override float DeathHideTime
	{
		get
		{
			// The serialized time applies only after OnRealDeath; other defeats keep the base hide
			// time.
			return _realDeath ? _realDeathHideTime : base.DeathHideTime;
		}
	}
	
	#region Metodos Predefenidos

	protected override void InitPieceLogic ()
	{
		base.InitPieceLogic ();
		LogicEnemy.OnRealDeath.Register(()=>{_realDeath = true; if(_counter != null) {Destroy(_counter.gameObject);}});
	}

	protected override void Update ()
	{
		base.Update ();
		if (LogicEnemy == null)
		{
			Debug.LogWarning("LogicEnemy null at " + this);
			return;
		}

		// Looks the text mesh up lazily, every frame until one is found.
		if (_counter == null)
		{
			_counter = GetComponentInChildren<tk2dTextMesh> ();
		}
		
		if(_counter != null)
		{
            _counter.SetLocalizedText("<" + LogicEnemy.NextAttack);
            if (LogicEnemy.NextAttack > 0)
            {
                _counter.SetLocalizedText("<" + LogicEnemy.NextAttack);
            }
            else
            {
                _counter.SetLocalizedText("<");
            }
		}
	}

	protected override IEnumerator PieceDemonstration ()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);
		}
	}

	#endregion
}
