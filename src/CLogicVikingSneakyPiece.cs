/// <summary>
/// Sneaky viking logic. Upgrades set a critical chance, an opportunism energy chance and a
/// shadow-on-kill chance, and choose between trap and scout skills. A kill may add a ShadowStatus
/// whose duration is counted on OnHitTaken with a count of 1. OpportunistChance is a public hook
/// that may restore one energy each time it is called.
/// </summary>
public class CLogicVikingSneakyPiece : LogicVikingPiece, ICaster {
    CEventSlot m_onOpportunismBonus = new CEventSlot();
    CEventSlot _onBecomeShadow = new CEventSlot();
    CEventSlot<PiecePosition> _onTrapperTargetHit = new CEventSlot<PiecePosition>();
    CEventSlot<PiecePosition> _onTrapMasterTargetHit = new CEventSlot<PiecePosition>();

    public CLogicVikingSneakyPiece(PiecePosition pos, ILogicBoard board, IVikingData data) 
        : base(pos, board, data)
    {
        // 0, 20 or 40, from HasUpgrade(0, 1) and HasUpgrade(2, 1) each adding 20.
        CriticalChance = CalculateCriticalChance(data);
		Skill = GetSkill(this, board, data);
    }

	/// <summary>
	/// 50 with HasUpgrade(3, 2), otherwise 0; read from VikingData on every use.
	/// </summary>
	int Shadow {
		get {
			return (VikingData.HasUpgrade(3, 2)? 50: 0);
		}	
	}

    public IEventRegister OnOpportunismBonus {
        get {
            return m_onOpportunismBonus;
        }
    }

    public IEventRegister OnBecomeShadow {
        get {
            return _onBecomeShadow;
        }
    }

	public IEventRegister<PiecePosition> OnTrapperTargetHit {
		get {
			return _onTrapperTargetHit;
		}
	}

	public IEventRegister<PiecePosition> OnTrapMasterTargetHit {
		get {
			return _onTrapMasterTargetHit;
		}
	}

    public override int CriticalAttackBonus {
        // A critical adds 2 plus SkillDamageBonus, e.g. 3 when SkillDamageBonus is 1.
        get { return 2 + SkillDamageBonus; }
    }

    /// <summary>
    /// 15 per matching upgrade, giving 0, 15 or 30.
    /// </summary>
    int Opportunism {
        get {
            int v = 0;
            if(VikingData.HasUpgrade(0, 2))
                v += 15;
            if(VikingData.HasUpgrade(2, 2))
                v += 15;
            return v;
        }
    }

    public bool IsAssassin {
        get {
            return VikingData.HasUpgrade(3, 1);
        }
    }

    public bool HasTrapMaster {
        get {
            return Skill is TrapMasterSkill;
        }
    }

	public IVikingSkill GetSkill(LogicVikingPiece viking, ILogicBoard board, IVikingData data) {
		// HasUpgrade(1, 1) takes priority over HasUpgrade(1, 2); with neither, the basic trapper
		// skill is built.
		if(data.HasUpgrade(1, 1))
			return new TrapMasterSkill(viking, board, _events.EnhancedSkillTrigger, _onTrapMasterTargetHit);
		if(data.HasUpgrade(1, 2))
			return new ScoutAheadSkill(viking, board, _events.ReplacementSkillTrigger);
		return new TrapperSkill(viking, board, _events.BasicSkillTrigger, _onTrapperTargetHit);
	}

	public override void NotifyKill(PiecePosition pos) {
		base.NotifyKill(pos);
		// With no HasUpgrade(3, 2) the chance passed is 0.
		if(GameDice.Predict(Shadow, PassiveBonus,"Shadow")) {
            CountTickTriggerDuration countTick = new CountTickTriggerDuration(Board, OnHitTaken, 1);
            AddStatus(new ShadowStatus(), countTick);
            // The event is raised after the status has been added.
            _onBecomeShadow.Trigger();
        }
	}
    
    static int CalculateCriticalChance(IVikingData data) {
		int v = 0;
        if(data.HasUpgrade(0, 1))
            v += 20;
        if(data.HasUpgrade(2, 1))
            v += 20;
        return v;
	}

    public void OpportunistChance() {
        // Each success restores exactly one energy and raises OnOpportunismBonus.
        if(GameDice.Predict(Opportunism, PassiveBonus, "Opportunism")) {
            Energy.Recover(1);
            m_onOpportunismBonus.Trigger();
        }
    }
}
