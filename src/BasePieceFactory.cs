/*
 * Builds the logic piece for each board slot from a piece-type value. A subclass supplies the
 * public CreatePiece and passes the chosen type to the protected overload. That overload swaps a
 * VIP placeholder type for the current level's monster type and tags the result with a VipMonster
 * component. It then hands the type to the static NewPiece switch. NewPiece maps each type to a
 * concrete piece class or a party builder. Any type it cannot place becomes an empty piece.
 */
using UnityEngine;

public abstract class BasePieceFactory : IOldPieceFactory, INewPieceFactory
{
    /// <summary>
    /// Subclass hook that decides which piece occupies pos; NewPieceFactory answers it from a
    /// pre-generated layout through the protected overload below.
    /// </summary>
    public abstract IPiece CreatePiece(PiecePosition pos, ILogicBoard board);
    /// <summary>
    /// Static so that NewPiece and other callers can produce the fallback piece without a factory
    /// instance.
    /// </summary>
    public static IPiece EmptyPiece(PiecePosition pos, ILogicBoard board)
    {
        return new CLogicEmptyPiece(pos, board);
    }

    public IPiece CreateEmptyPiece(PiecePosition pos, ILogicBoard board)
    {
        return EmptyPiece(pos, board);
    }

    /// <summary>
    /// Resolves VIP placeholders before building. If pieceType appears in PieceUtils.Vips, its
    /// index in that list becomes the VIP id. For example, the entry at index 1 gives id 1, the
    /// piece built is the level's Vips[1].MonsterType, and a VipMonster(1) is attached.
    /// </summary>
    protected IPiece CreatePiece(PieceUtils.EType pieceType, PiecePosition pos, ILogicBoard board)
    {
        VipMonster vip = null;
        var vips = PieceUtils.Vips;
        if (vips.Contains(pieceType))
        {
            int id = vips.IndexOf(pieceType);
            if (id >= 0 && id < vips.Count)
            {
                vip = new VipMonster(id);
            }

            // With no level data set, or an id outside the level's list, GetMonsterType returns
            // EMPTY, which NewPiece turns into an empty piece.
            pieceType = VipMonsterManager.GetMonsterType(id);
        }

        IPiece result = DemandNewPiece(pieceType, pos, board);
        // The VIP tag is attached only after the piece exists. The container accepts it only if
        // the piece is compatible with VipMonster.
        if (vip != null)
        {
            result.Components.Add(vip);
        }

        return result;
    }

    /// <summary>
    /// Instance-level route to the static NewPiece, which is what an interface caller reaches.
    /// </summary>
    public IPiece DemandNewPiece(PieceUtils.EType pieceType, PiecePosition pos, ILogicBoard board)
    {
        return NewPiece(pieceType, pos, board);
    }

    /// <summary>
    /// Pure type-to-piece mapping with no VIP handling. Every case either returns a piece or breaks
    /// out of the switch, and breaking leads to the empty piece at the end.
    /// </summary>
    public static IPiece NewPiece(PieceUtils.EType pieceType, PiecePosition pos, ILogicBoard board)
    {
        switch (pieceType)
        {
            case PieceUtils.EType.MUTANT_SNAIL:
                return new LogicMeleeSnailPiece(pos, board);
            case PieceUtils.EType.VULCAN_SNAIL:
                return new LogicVulcanPiece(pos, board);
            case PieceUtils.EType.WOODEN_TRAP_EAST:
                return LogicWoodenTrapPiece.East(pos, board);
            case PieceUtils.EType.WOODEN_TRAP_WEST:
                // A west-facing trap in column 2 is not built; the break falls through to the
                // empty piece. The same rule applies to the stone and fire west traps below.
                if (pos.X == 2)
                {
                    break;
                }

                return LogicWoodenTrapPiece.West(pos, board);
            case PieceUtils.EType.WOODEN_TRAP_NORTH:
                return LogicWoodenTrapPiece.North(pos, board);
            case PieceUtils.EType.WOODEN_TRAP_SOUTH:
                return LogicWoodenTrapPiece.South(pos, board);
            case PieceUtils.EType.MUTANT_SNAIL_ARMORED:
                return new LogicMeleeSnailArmoredPiece(pos, board);
            case PieceUtils.EType.VULCAN_SNAIL_ARMORED:
                return new LogicVulcanArmoredPiece(pos, board);
            case PieceUtils.EType.PUTRID:
                return new LogicPutridPiece(pos, board);
            case PieceUtils.EType.TREASURE_SNAIL:
                return new LogicTreasureSnailPiece(pos, board);
            case PieceUtils.EType.TEMPLE_SNAIL:
                return new LogicTempleSnailPiece(pos, board);
            case PieceUtils.EType.MOON_SNAIL:
                return new LogicMoonSnailPiece(pos, board);
            case PieceUtils.EType.SPIDER:
                return new LogicSpiderPiece(pos, board);
            case PieceUtils.EType.TOXIC_SPIDER:
                return new LogicToxicSpiderPiece(pos, board);
            case PieceUtils.EType.TEMPLE_SNAIL_ARMORED:
                return new LogicArmoredTempleSnailPiece(pos, board);
            case PieceUtils.EType.MOON_SNAIL_ARMORED:
                return new LogicArmoredMoonSnailPiece(pos, board);
            case PieceUtils.EType.ELDALIX:
                return new LogicEldaLixPiece(pos, board);
            case PieceUtils.EType.STONE_TRAP_EAST:
                return LogicStoneTrapPiece.East(pos, board);
            case PieceUtils.EType.STONE_TRAP_WEST:
                if (pos.X == 2)
                {
                    break;
                }
                return LogicStoneTrapPiece.West(pos, board);
            case PieceUtils.EType.STONE_TRAP_NORTH:
                return LogicStoneTrapPiece.North(pos, board);
            case PieceUtils.EType.STONE_TRAP_SOUTH:
                return LogicStoneTrapPiece.South(pos, board);
            case PieceUtils.EType.SPIKE_TRAP:
                return new CLogicHoldStatusPiece(pos, board, EStatusPieceType.SPIKE_TRAP);
            case PieceUtils.EType.CURSED_CHEST:
                return new LogicCursedChestPiece(pos, board);
            case PieceUtils.EType.EVIL_SNAIL:
                return new LogicEvilSnailPiece(pos, board);
            case PieceUtils.EType.LAVA_SNAIL:
                return new LogicLavaSnailPiece(pos, board);
            case PieceUtils.EType.FAT_SNAIL:
                return new LogicFatSnailPiece(pos, board);
            case PieceUtils.EType.EVIL_SNAIL_ARMORED:
                return new LogicArmoredEvilSnailPiece(pos, board);
            case PieceUtils.EType.LAVA_SNAIL_ARMORED:
                return new LogicArmoredLavaSnailPiece(pos, board);
            case PieceUtils.EType.FIRE_TRAP_EAST:
                return LogicFireTrapPiece.East(pos, board);
            case PieceUtils.EType.FIRE_TRAP_WEST:
                if (pos.X == 2)
                {
                    break;
                }

                return LogicFireTrapPiece.West(pos, board);
            case PieceUtils.EType.FIRE_TRAP_NORTH:
                return LogicFireTrapPiece.North(pos, board);
            case PieceUtils.EType.FIRE_TRAP_SOUTH:
                return LogicFireTrapPiece.South(pos, board);
            case PieceUtils.EType.BEAST:
                return new LogicBeastSnailPiece(pos, board);
            case PieceUtils.EType.PIRATE_MELEE:
                return new LogicPirateMeleeSnailPiece(pos, board);
            case PieceUtils.EType.PIRATE_VULCAN:
                return new LogicPirateVulcanPiece(pos, board);
            case PieceUtils.EType.PIRATE_PUTRID:
                return new LogicPiratePutridPiece(pos, board);
            case PieceUtils.EType.PIRATE_AMBASSADOR:
                return new LogicPirateAmbassadorPiece(pos, board);
            case PieceUtils.EType.GOLD_FLOWER:
                return new LogicGoldFlowerPiece(pos, board);
            case PieceUtils.EType.GOLD_BUSH:
                return new LogicGoldBushPiece(pos, board);
            case PieceUtils.EType.DEPRECATED_EMPTY_CHEST:
            case PieceUtils.EType.CHEST_HEALTH:
            case PieceUtils.EType.CHEST_MANA:
            case PieceUtils.EType.CHEST0:
            case PieceUtils.EType.CHEST1:
            case PieceUtils.EType.CHEST2:
            case PieceUtils.EType.CHEST3:
            case PieceUtils.EType.CHEST4:
            case PieceUtils.EType.CHEST5:
            case PieceUtils.EType.CHEST6:
            case PieceUtils.EType.CHEST7:
            case PieceUtils.EType.CHEST8:
            case PieceUtils.EType.CHEST9:
                // All chest types share one class. The chest's index is the type's position in
                // PieceUtils.Chests, so it follows that list's order rather than the enum order.
                return new CLogicChestPiece(pos, board, PieceUtils.Chests.IndexOf(pieceType));
            case PieceUtils.EType.DUMMY:
                return new LogicDummyPiece(pos, board);
            case PieceUtils.EType.AMBASSADOR:
                return new LogicAmbassadorPiece(pos, board);
            case PieceUtils.EType.SHOOTER:
                // Party pieces come from the global PartyManager.Party, so the party must be set
                // up before a board containing these types is generated.
                return PartyManager.Party.BuildDefaultShooter(pos, board);
            case PieceUtils.EType.SNEAKY:
                return PartyManager.Party.BuildDefaultSneaky(pos, board);
            case PieceUtils.EType.TANK:
                return PartyManager.Party.BuildDefaultTank(pos, board);
            case PieceUtils.EType.SNIPER:
                return PartyManager.Party.BuildDefaultSniper(pos, board);
            case PieceUtils.EType.MECHANIC:
                return PartyManager.Party.BuildDefaultMechanic(pos, board);
            case PieceUtils.EType.BERZERKER:
                return PartyManager.Party.BuildDefaultBerzerker(pos, board);
            case PieceUtils.EType.SLOT0:
                // SLOTn maps directly to party slot n, 0 to 4.
                return PartyManager.Party.BuildViking(0, pos, board);
            case PieceUtils.EType.SLOT1:
                return PartyManager.Party.BuildViking(1, pos, board);
            case PieceUtils.EType.SLOT2:
                return PartyManager.Party.BuildViking(2, pos, board);
            case PieceUtils.EType.SLOT3:
                return PartyManager.Party.BuildViking(3, pos, board);
            case PieceUtils.EType.SLOT4:
                return PartyManager.Party.BuildViking(4, pos, board);
            case PieceUtils.EType.REQUIREMENT0:
            case PieceUtils.EType.REQUIREMENT1:
            case PieceUtils.EType.REQUIREMENT2:
            case PieceUtils.EType.REQUIREMENT3:
            case PieceUtils.EType.REQUIREMENT4:
                var requirements = board.Requirements;
                var reader = new PartyRequirementsReader(PartyManager.Party, requirements);
                // The offset from REQUIREMENT0 picks which requirement entry to read; REQUIREMENT2
                // asks for entry 2. The reader answers with a party slot, built only when it falls
                // in 0 to 4.
                int required = reader.GetRequired((int) pieceType - (int) PieceUtils.EType.REQUIREMENT0);
                if (required >= 0 && required < 5)
                {
                    return PartyManager.Party.BuildViking(required, pos, board);
                }
                else
                {
                    // An out-of-range slot is logged and the case breaks, so the board receives an
                    // empty piece there.
                    Debug.LogError("Cannot find " + pieceType + " at this level");
                }


                break;
            case PieceUtils.EType.NO_REQUIREMENT0:
            case PieceUtils.EType.NO_REQUIREMENT1:
            case PieceUtils.EType.NO_REQUIREMENT2:
            case PieceUtils.EType.NO_REQUIREMENT3:
            case PieceUtils.EType.NO_REQUIREMENT4:
            var noRequirements = board.Requirements;
            var noReader = new PartyRequirementsReader(PartyManager.Party, noRequirements);
            // Mirror of the requirement case, using the party members the level does not require;
            // an out-of-range answer also ends in an empty piece.
            int notRequired = noReader.GetNotRequired((int) pieceType - (int) PieceUtils.EType.NO_REQUIREMENT0);
            if (notRequired >= 0 && notRequired < 5)
            {
                return PartyManager.Party.BuildViking(notRequired, pos, board);
            }
            else
            {
                Debug.LogError("Cannot find " + pieceType + " at this level");
            }


            break;
            case PieceUtils.EType.DOOR0:
            case PieceUtils.EType.DOOR1:
            case PieceUtils.EType.DOOR2:
            case PieceUtils.EType.DOOR3:
            case PieceUtils.EType.DOOR4:
            case PieceUtils.EType.DOOR5:
            case PieceUtils.EType.DOOR6:
            case PieceUtils.EType.DOOR7:
            case PieceUtils.EType.DOOR8:
            case PieceUtils.EType.DOOR9:
                // The door index is the distance from DOOR0 in the enum, so DOOR3 gives 3 as long
                // as DOOR0 to DOOR9 have consecutive values. Levers use the same scheme, which
                // lets a door and a lever with equal indices be matched.
                return new LogicDoorPiece((int) pieceType - (int) PieceUtils.EType.DOOR0, pos, board);
            case PieceUtils.EType.LEVER0:
            case PieceUtils.EType.LEVER1:
            case PieceUtils.EType.LEVER2:
            case PieceUtils.EType.LEVER3:
            case PieceUtils.EType.LEVER4:
            case PieceUtils.EType.LEVER5:
            case PieceUtils.EType.LEVER6:
            case PieceUtils.EType.LEVER7:
            case PieceUtils.EType.LEVER8:
            case PieceUtils.EType.LEVER9:
                return new LogicLeverPiece((int) pieceType - (int) PieceUtils.EType.LEVER0, pos, board);
            case PieceUtils.EType.HIT_TEST_PIECE:
                return new TestHitLogicPiece(pos, board);
        }

        // Reached for unlisted types such as EMPTY and for every case that breaks.
        return EmptyPiece(pos, board);
    }

    /// <summary>
    /// The boss is always a BEAST piece, built without VIP handling.
    /// </summary>
    public IPiece CreateBoss(PiecePosition pos, ILogicBoard board)
    {
        return NewPiece(PieceUtils.EType.BEAST, pos, board);
    }

    /// <summary>
    /// No-op by default; a subclass may precompute a layout here.
    /// </summary>
    public virtual void Generate(ILogicBoard board)
    {
    }

    /// <summary>
    /// Stage is left to subclasses; NewPieceFactory pins it at 0.
    /// </summary>
    public abstract int Stage { get; set; }
}
