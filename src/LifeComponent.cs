/*
 * Holds a piece's life between zero and MaxLife, raises events on hits, heals and death, and
 * removes its owner from the board once life reaches zero.
 */
using UnityEngine;

public class LifeComponent : ILife, ILifeComponent
{
	private ILogicBoard _board;
	private IPiece _owner;

	private CEventSlot<int> _onHitTaken = new CEventSlot<int>(),
		_onHeal= new CEventSlot<int>();
	private CEventSlot _onDeath = new CEventSlot();

	public LifeComponent(int initialLife, int maxLife, ILogicBoard board, IPiece owner)
	{
		CurrentLife = initialLife;
		MaxLife = maxLife;
		_board = board;
		_owner = owner;
	}

	public virtual void TakeDamage(int damage)
	{
		bool wasAlive = IsAlive;
		CurrentLife -= damage;
		if (CurrentLife < 0)
			CurrentLife = 0;
		// OnHitTaken receives the requested damage, not the amount removed after clamping at zero.
		_onHitTaken.Trigger(damage);
		if (!IsAlive)
		{
			// OnDeath fires only on the hit that takes life from above zero to zero, while
			// DestroyPiece is called on every hit that leaves it at zero.
			if(wasAlive)
				_onDeath.Trigger();

			_board.DestroyPiece(_owner);
		}
	}

	public bool IsAlive
	{
		get { return CurrentLife > 0; }
	}

	public int CurrentLife { get; private set; }

	public int MaxLife { get; private set; }

	public void Heal(int heal)
	{
		// Healing is capped at the missing life: 3 of 5 with Heal(4) adds 2, and OnHeal reports 2;
		// nothing fires when already full.
		heal = Mathf.Clamp(heal,0,MaxLife-CurrentLife);
		if (heal > 0)
		{
			CurrentLife+=heal;
			_onHeal.Trigger(heal);
		}
	}

	//debugehr
	public override string ToString()
	{
		return string.Format("{0}|{1} of life", CurrentLife, MaxLife);
	}

    //events
    public IEventRegister<int> OnHitTaken { get { return _onHitTaken; } }
    public IEventRegister<int> OnHeal { get { return _onHeal; } }
    public IEventRegister OnDeath { get { return _onDeath; } }

}
