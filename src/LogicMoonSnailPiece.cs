/// <summary>
/// Each reaction strikes the four neighbours. For left, right, top and bottom (command indices 0 to
/// 3), it queues a hit when the cell is on the board and not empty; otherwise it queues a faint
/// that fires that side's attack and miss-drain slots. If no side qualifies, one faint fires all
/// eight. A hit fires its attack slot, then the drain slot if the target was a monster or viking
/// but not a moon snail and the hit counted above zero, otherwise miss-drain. The first drain heals
/// HealPower, AttackPower/2 by integer division (5 gives 2), once per reaction. A closing index-4
/// faint fires OnAttack. OnEastAttack exposes the left slot, OnWestAttack the right.
/// </summary>
public class LogicMoonSnailPiece : CLogicEnemy, IPositionProvider, IReactablePiece, ILogicLifePiece, IPiece, IDirectionalAttackPiece
{
	protected CEventSlot m_onAttackLeft = new CEventSlot();
	protected CEventSlot m_onAttackRight = new CEventSlot();
	protected CEventSlot m_onAttackUp = new CEventSlot();
	protected CEventSlot m_onAttackDown = new CEventSlot();

	protected CEventSlot m_onDrainLeft = new CEventSlot();
	protected CEventSlot m_onDrainRight = new CEventSlot();
	protected CEventSlot m_onDrainUp = new CEventSlot();
	protected CEventSlot m_onDrainDown = new CEventSlot();
	
	protected CEventSlot m_onMissDrainLeft = new CEventSlot();
	protected CEventSlot m_onMissDrainRight = new CEventSlot();
	protected CEventSlot m_onMissDrainUp = new CEventSlot();
	protected CEventSlot m_onMissDrainDown = new CEventSlot();

	// NOTE : El maxlife queda en 4 para que el display del life bar se vea bien.
	
	protected LogicMoonSnailPiece(PiecePosition pos, ILogicBoard board, int initialLife, int maxLife) : base(pos, board, initialLife, maxLife){}
	public LogicMoonSnailPiece(PiecePosition pos, ILogicBoard board) : this(pos, board, 4, 4){}

	public IEventRegister OnEastAttack
	{
		get { return m_onAttackLeft; }
	}

	public IEventRegister OnSouthAttack
	{
		get { return m_onAttackDown; }
	}

	public IEventRegister OnNorthAttack
	{
		get { return m_onAttackUp; }
	}

	public IEventRegister OnWestAttack
	{
		get { return m_onAttackRight; }
	}

	public IEventRegister OnDrainLeft
	{
		get { return m_onDrainLeft; }
	}

	public IEventRegister OnDrainRight
	{
		get { return m_onDrainRight; }
	}

	public IEventRegister OnDrainUp
	{
		get { return m_onDrainUp; }
	}

	public IEventRegister OnDrainDown
	{
		get { return m_onDrainDown; }
	}

	public IEventRegister OnMissDrainLeft
	{
		get { return m_onMissDrainLeft; }
	}

	public IEventRegister OnMissDrainRight
	{
		get { return m_onMissDrainRight; }
	}

	public IEventRegister OnMissDrainUp
	{
		get { return m_onMissDrainUp; }
	}

	public IEventRegister OnMissDrainDown
	{
		get { return m_onMissDrainDown; }
	}

	public override int BaseAttackPower
	{
		get { return 2; }
	}

	public int HealPower
	{
		get { return AttackPower / 2; }
	}

	public override bool WillReact(IPiece piece)
	{
		return true;
	}

	public override void React(IPiece piece)
	{
		PiecePosition pos = Position;
		PiecePosition left = new PiecePosition(pos.X - 1, pos.Y);
		PiecePosition right = new PiecePosition(pos.X + 1, pos.Y);
		PiecePosition top = new PiecePosition(pos.X, pos.Y + 1);
		PiecePosition bottom = new PiecePosition(pos.X, pos.Y - 1);

		IPiece lp = Board.GetPiece(left);
		IPiece rp = Board.GetPiece(right);
		IPiece up = Board.GetPiece(top);
		IPiece dp = Board.GetPiece(bottom);

		bool left_ok = pos.X > 0 && !lp.IsEmpty;
		bool right_ok = pos.X < Board.Columns - 1 && !rp.IsEmpty;
		bool top_ok = pos.Y < Board.Rows - 1 && !up.IsEmpty;
		bool bottom_ok = pos.Y > 0 && !dp.IsEmpty;

		bool chl = left_ok && (lp.IsMonster || lp.IsViking);
		bool chr = right_ok && (rp.IsMonster || rp.IsViking);
		bool chu = top_ok && (up.IsMonster || up.IsViking);
		bool chd = bottom_ok && (dp.IsMonster || dp.IsViking);

		bool lm = left_ok && lp is LogicMoonSnailPiece;
		bool rm = right_ok && rp is LogicMoonSnailPiece;
		bool um = top_ok && up is LogicMoonSnailPiece;
		bool dm = bottom_ok && dp is LogicMoonSnailPiece;

		if(top_ok || bottom_ok || left_ok || right_ok)
		{
			bool alreadyHeal = false;
			ActionEventCapsule<IHitResult> left_capsule = new ActionEventCapsule<IHitResult>(delegate(IHitResult hr){
				m_onAttackLeft.Trigger();
				if(chl && !lm && hr.AccountedHitPower > 0)
				{
				    m_onDrainLeft.Trigger();
					if(!alreadyHeal)
					{
						alreadyHeal = true;
						_lifeComponent.Heal(HealPower);
					}
				} else
				{
					m_onMissDrainLeft.Trigger();
				}
			});
			if(left_ok)
			{
				Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(this, left, AttackHitInfo, 0, left_capsule));
			} else
			{
				Board.GameStack.AddCommand(Board.CommandFactory.CreateFaintCommand(this, 0, new ActionEventCapsule(delegate{
					m_onAttackLeft.Trigger();
					m_onMissDrainLeft.Trigger();
				})));
			}

			ActionEventCapsule<IHitResult> right_capsule = new ActionEventCapsule<IHitResult>(delegate(IHitResult hr){
				m_onAttackRight.Trigger();
				if(chr && !rm && hr.AccountedHitPower > 0)
				{
					m_onDrainRight.Trigger();
					if(!alreadyHeal)
					{
						alreadyHeal = true;
						_lifeComponent.Heal(HealPower);
					}
				} else
				{
					m_onMissDrainRight.Trigger();
				}
			});
			if(right_ok)
			{
				Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(this, right, AttackHitInfo, 1, right_capsule));
			} else
			{
				Board.GameStack.AddCommand(Board.CommandFactory.CreateFaintCommand(this, 1, new ActionEventCapsule(delegate{
					m_onAttackRight.Trigger();
					m_onMissDrainRight.Trigger();
				})));
			}

			ActionEventCapsule<IHitResult> top_capsule = new ActionEventCapsule<IHitResult>(delegate(IHitResult hr){
				m_onAttackUp.Trigger();
				if(chu && !um && hr.AccountedHitPower > 0)
				{
					m_onDrainUp.Trigger();
					if(!alreadyHeal)
					{
						alreadyHeal = true;
						_lifeComponent.Heal(HealPower);
					}
				} else
				{
					m_onMissDrainUp.Trigger();
				}
			});
			if(top_ok)
			{
				Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(this, top, AttackHitInfo, 2, top_capsule));
			} else
			{
				Board.GameStack.AddCommand(Board.CommandFactory.CreateFaintCommand(this, 2, new ActionEventCapsule(delegate{
					m_onAttackUp.Trigger();
					m_onMissDrainUp.Trigger();
				})));
			}

			ActionEventCapsule<IHitResult> bottom_capsule = new ActionEventCapsule<IHitResult>(delegate(IHitResult hr){
				m_onAttackDown.Trigger();
				if(chd && !dm && hr.AccountedHitPower > 0)
				{
					m_onDrainDown.Trigger();
					if(!alreadyHeal)
					{
						alreadyHeal = true;
						_lifeComponent.Heal(HealPower);
					}
				} else
				{
					m_onMissDrainDown.Trigger();
				}
			});
			if(bottom_ok)
			{
				Board.GameStack.AddCommand(Board.CommandFactory.CreateHitCommand(this, bottom, AttackHitInfo, 3, bottom_capsule));
			} else
			{
				Board.GameStack.AddCommand(Board.CommandFactory.CreateFaintCommand(this, 3, new ActionEventCapsule(delegate{
					m_onAttackDown.Trigger();
					m_onMissDrainDown.Trigger();
				})));
			}
		} else
		{
			Board.GameStack.AddCommand(Board.CommandFactory.CreateFaintCommand(this, 0, new ActionEventCapsule(delegate {
				m_onAttackLeft.Trigger();
				m_onAttackRight.Trigger();
				m_onAttackUp.Trigger();
				m_onAttackDown.Trigger();
				m_onMissDrainLeft.Trigger();
				m_onMissDrainRight.Trigger();
				m_onMissDrainUp.Trigger();
				m_onMissDrainDown.Trigger();
			})));
		}

		Board.GameStack.AddCommand(Board.CommandFactory.CreateFaintCommand(this, 4, _OnAttack));
	}
	public override uint XP
    {
        get { return 350; }
    }
}
