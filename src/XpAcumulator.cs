/*
 * Pools experience from monster, trap, chest and gold-piece events in static state and awards it
 * to one viking when EventsOver runs. The first viking passed to Igniter becomes the recipient
 * until that call, and a sneaky assassin igniter sets a trap hit power bonus for the same span.
 * EventsOver resets the pool, the recipient and the bonus, so each chain of events starts clean.
 */
using UnityEngine;

public class XpAcumulator {
	private static LogicVikingPiece m_candidate = null;
	private static uint m_acc = 0;

	public static void NotifyMonsterDeath(uint value, PiecePosition pos, string monster) {
		m_acc += value;

		if(m_candidate != null) {
			m_candidate.NotifyKill(pos);
		}
	}
	public static void NotifyMonsterHit(int value, PiecePosition pos, string monster) {
		m_acc += (uint)value;
	}

	public static void NotifyGoldPieceDeath(uint value) {
		m_acc += value;

		CLogicVikingSneakyPiece sneaky = m_candidate as CLogicVikingSneakyPiece;
		if(sneaky != null) {
			sneaky.OpportunistChance();
		}
	}

	public static void NotifyTrapDeath(uint value) {
		m_acc += value;
	}

	public static void NotifyChestDeath(uint value) {
		m_acc += value;
	}

	public static void Igniter(LogicVikingPiece viking) {
		if(m_candidate == null) {
			Debug.Log("New igniter " + viking);
			Constants.K_CURRENT_TRAP_HIT_POWER_BONUS = 0;
			m_candidate = viking;
			CLogicVikingSneakyPiece sneaky = m_candidate as CLogicVikingSneakyPiece;
			if(sneaky != null && sneaky.IsAssassin) {
				Constants.K_CURRENT_TRAP_HIT_POWER_BONUS = 2 + sneaky.SkillDamageBonus;
			}
		}
	}

	public static void StackValidTick() {
		m_acc = m_acc;
	}

	public static void EventsOver() {
		if(m_acc <= 0) {
			return;
		}
		IVikingData candidateData = null;
		if(m_candidate == null || m_candidate.VikingData.GetVikingClass().Equals(CVikingParty.NullVikingClass)) {
			// Without an igniter, or with a null-class one, the XP goes to the first of party
			// slots 0 to 4 whose class is not the null class.
			for(int i = 0; i < 5; i++) {
				candidateData = PartyManager.Party.GetVikingData(i);
				if(!candidateData.GetVikingClass().Equals(CVikingParty.NullVikingClass)) {
					break;
				}
			}
		} else {
			candidateData = m_candidate.VikingData;
		}
		IVikingParty party = PartyManager.Party;
		IShip ship = party.Ship;

		float fBonus = 1 + ship.XpBonus;
		// The ship's XP bonus scales the pool and the result is rounded up, e.g. 10 XP with a 0.25
		// bonus gives ceil(12.5) = 13.
		int bonusedXp = Mathf.CeilToInt(m_acc * fBonus);


		if(candidateData != null) {
			candidateData.GainXP((uint)bonusedXp, EXpRewardType.VIKINGS_ON_PART, true, true);
		}
		m_acc = 0;
		m_candidate = null;
		Constants.K_CURRENT_TRAP_HIT_POWER_BONUS = 0;
	}
}
