/*
 * The player's hero party: a pool of hired heroes, party slots, shared bonuses, the ship, the
 * economy and world progression. SetViking places the pool entry at poolPos into the party slot
 * partyPos. Heroes are looked up by GUID or slot, and BuildViking or the BuildDefault methods
 * create their board pieces.
 */
using System;
using System.Collections.Generic;

public interface IVikingParty
{
	int StartingCount { get; }
	int PartySize { get; }

	bool IsEmpty { get; }

    List<IVikingData> Pool { get; }
    float GoldBonus { get; }
    float FuelBonus { get; }
    IShip Ship { get; }
    int PartyLifeBonus { get; }
    int PartyAttackBonus { get; }

    IEconomy Economy { get; }
    IWorldProgression Progression { get; }

    IEventRegister<IVikingData> OnVikingHire { get; }

    bool Exists(Guid guid);
    IVikingData GetViking(Guid guid);
    IPiece BuildViking(int id, PiecePosition pos, ILogicBoard board);

    void SetViking(int partyPos, int poolPos);
    void RemoveViking(int partyPos);

    IVikingData GetVikingData(int pos);
    void AddStartingParty(IVikingData[] datas);

    /// <summary>
    /// BuyViking returns a transaction result rather than a bool, carrying a name, description and
    /// success flag.
    /// </summary>
    ITransactionResult BuyViking(IVikingData data);
    bool IsInUse(IVikingData data);
    bool CanUseThork();
    void AddVikingToPool(IVikingData data);
    bool IsAlive(int id);

    void ResetLifeData();
    void AddChangedValuesListener(IChangedValueEventListener eventListener);
    string Serialize();

    IPiece BuildDefaultShooter(PiecePosition pos, ILogicBoard board);
    IPiece BuildDefaultSneaky(PiecePosition pos, ILogicBoard board);
    IPiece BuildDefaultTank(PiecePosition pos, ILogicBoard board);
    IPiece BuildDefaultSniper(PiecePosition pos, ILogicBoard board);
    IPiece BuildDefaultMechanic(PiecePosition pos, ILogicBoard board);
    IPiece BuildDefaultBerzerker(PiecePosition pos, ILogicBoard board);
    bool IsOpenSlot(int slot);
}
