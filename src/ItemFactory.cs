/*
 * Defines every usable item as a singleton, and each item exposes static event slots that other
 * code subscribes to. Callers ask ValidPositions, and SecondValidPositions for two-step items,
 * which cells can be chosen, then call Use with the chosen positions. NonEmptyItem.Use runs
 * UseLogic and sends the global item-use broadcast only when that returns true. OnlyOnItem<T>
 * serves items aimed at one piece of a given type, and DirectUseItem serves items that need no
 * target. The factory's static properties return the singletons, AllItems feeds Random, and
 * separate helpers classify items and give a price table distinct from SellPrice.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemFactory
{
    /// <summary>
    /// Null-object item returned by Empty: it can never be used and offers no cells. Use and the
    /// two position queries are explicit IItem implementations, so they can only be called through
    /// an IItem reference.
    /// </summary>
    private class CEmptyItem : IItem
    {
        private CEmptyItem() { }
        /// <summary>
        /// The private constructor allows no other instance, so every read of Empty returns this
        /// same object.
        /// </summary>
        private static readonly CEmptyItem _instance = new CEmptyItem();

        #region IItem implementation
        bool IItem.Use(ILogicBoard board, params PiecePosition[] positions)
        {
            // Using an empty slot always fails, so callers get the same false they would get from
            // a rejected real item.
            return false;
        }
        List<PiecePosition> IItem.ValidPositions(ILogicBoard board)
        {
            // A fresh list on each call, so a caller that modifies it does not affect later calls.
            return new List<PiecePosition>();
        }
        List<PiecePosition> IItem.SecondValidPositions(ILogicBoard board)
        {
            return new List<PiecePosition>();
        }
        #endregion

        public static CEmptyItem Instance
        {
            get { return _instance; }
        }

        public bool IsEmpty
        {
            get { return true; }
        }

        public virtual void RemoveFocus()
        {

        }

        public bool QuickUse
        {
            get { return false; }
        }

        public uint SellPrice
        {
            get
            {
                return 0;
            }
        }
    }
    /// <summary>
    /// Two-step item that moves a non-viking piece onto an empty cell. The first chosen cell is
    /// remembered in _pos between calls. Because the item is a singleton, that pending choice is
    /// shared by every holder until a successful Use or RemoveFocus clears it.
    /// </summary>
    public class TeleporterItem : NonEmptyItem
    {
        private TeleporterItem() { }
        private static readonly TeleporterItem _instance = new TeleporterItem();
        /// <summary>
        /// Raised with source and destination, but only from the movement manager's callback, not
        /// when Use returns.
        /// </summary>
        private static CEventSlot<PiecePosition, PiecePosition> _onUse = new CEventSlot<PiecePosition, PiecePosition>();

        public static TeleporterItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition, PiecePosition> OnUse
        {
            get { return _onUse; }
        }

        /// <summary>
        /// Pending source cell; null means no source has been chosen yet. Both position queries
        /// switch their output on it.
        /// </summary>
        private PiecePosition _pos;

        public override string ToString()
        {
            return "Teleport";
        }
        /// <summary>
        /// Separate from GetPrice, which returns 800 for this item; the two tables must be edited
        /// independently.
        /// </summary>
        public sealed override uint SellPrice
        {
            get
            {
                return 600;
            }
        }

        public override bool UseLogic(ILogicBoard board, params PiecePosition[] positions)
        {
            // Any call with at least one position records the first as the pending source, even if
            // the call fails further down. Example: Use(board, a) stores a and returns false; a
            // later Use(board, a, b) with b empty performs the move.
            if (positions.Length > 0)
                _pos = positions[0];
            // A single position is the first step of the selection. Returning false means nothing
            // was used, so NonEmptyItem sends no broadcast.
            if (positions.Length < 2)
                return false;

            var p1 = positions[0];
            // When more than two positions are passed, the middle ones are ignored; only the first
            // and last count.
            var p2 = positions[positions.Length - 1];
            // Rejects moving a cell onto itself, a source that is empty or holds a viking, and an
            // occupied destination. These are the same tests ValidPositions uses, so the listed
            // cells and the accepted cells agree.
            if (p1 == p2 || !IsValid(board.GetPiece(p1)) || !IsValid2(board.GetPiece(p2)))
                return false;

            // The move itself is requested from the movement manager. The callback raises OnUse
            // with the captured p1 and p2 whenever the manager invokes it.
            board.MovementManager.RegisterMovementInterest(board.GetPiece(p1), p2, (pos) =>
            {
                _onUse.Trigger(p1, p2);
            });

            // Clearing the pending source sends ValidPositions back to listing sources. On any
            // rejected call above, _pos still holds positions[0].
            _pos = null;

            return true;
        }

        public override void RemoveFocus()
        {
            _pos = null;
        }

        /// <summary>
        /// Source rule: an occupied cell whose piece is not a viking.
        /// </summary>
        private bool IsValid(IPiece p)
        {
            return !p.IsEmpty && !p.IsViking;
        }
        /// <summary>
        /// Destination rule: the cell must be empty.
        /// </summary>
        private bool IsValid2(IPiece p)
        {
            return p.IsEmpty;
        }

        public override List<PiecePosition> ValidPositions(ILogicBoard board)
        {
            var retList = new List<PiecePosition>();

            // With no pending source, every eligible source is listed. Once a source is chosen,
            // that source comes first, followed by every empty cell, so it stays selectable
            // alongside the destinations.
            if (_pos == null)
            {
                foreach (IPiece p in board)
                {
                    if (IsValid(p))
                        retList.Add(p.Position);
                }
            }
            else
            {
                retList.Add(_pos);
                foreach (IPiece p in board)
                {
                    if (IsValid2(p))
                        retList.Add(p.Position);
                }
            }

            return retList;
        }

        /// <summary>
        /// Lists destinations, the empty cells, only while a source is pending; otherwise returns
        /// an empty list.
        /// </summary>
        public override List<PiecePosition> SecondValidPositions(ILogicBoard board)
        {
            var retList = new List<PiecePosition>();
            if (_pos != null)
            {
                foreach (IPiece p in board)
                {
                    if (IsValid2(p))
                        retList.Add(p.Position);
                }
            }

            return retList;
        }
    }
    /// <summary>
    /// Two-step item that swaps the pieces on two cells. It keeps the first choice in _pos the same
    /// way TeleporterItem does, and RemoveFocus clears it.
    /// </summary>
    public class ReplecementItem : NonEmptyItem
    {
        private ReplecementItem() { }
        private static readonly ReplecementItem _instance = new ReplecementItem();
        private static CEventSlot<PiecePosition, PiecePosition> _onUse = new CEventSlot<PiecePosition, PiecePosition>();

        public static ReplecementItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition, PiecePosition> OnUse
        {
            get { return _onUse; }
        }

        public override string ToString()
        {
            return "Replacement";
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 150;
            }
        }

        private PiecePosition _pos;

        public override void RemoveFocus()
        {
            _pos = null;
        }

        public override bool UseLogic(ILogicBoard board, params PiecePosition[] positions)
        {
            // Same pending-selection handling as the teleporter: a single position stores it and
            // returns false, and a failed call leaves positions[0] stored.
            if (positions.Length > 0)
                _pos = positions[0];
            if (positions.Length < 2)
                return false;

            var p1 = positions[0];
            var p2 = positions[positions.Length - 1];
            // Only a repeated cell is rejected here; which cells may be chosen is decided by
            // ValidPositions and SecondValidPositions.
            if (p1 == p2)
                return false;

            // The OnUse slot itself is handed to the movement manager, which raises it; this
            // method never triggers it directly.
            board.MovementManager.RegisterSwapInterest(p1, p2, _onUse);

            // Clears the pending first cell, so the next round starts over.
            _pos = null;

            return true;
        }
        private bool IsValid(IPiece p)
        {
            return !p.IsEmpty && !p.IsViking;
        }
        /// <summary>
        /// First-step candidates: occupied cells holding non-viking pieces. This list does not
        /// depend on _pos.
        /// </summary>
        public override List<PiecePosition> ValidPositions(ILogicBoard board)
        {
            var retList = new List<PiecePosition>();

            foreach (IPiece p in board)
            {
                if (IsValid(p))
                    retList.Add(p.Position);
            }

            return retList;
        }

        /// <summary>
        /// After the first choice, this offers only the pending cell itself; with no choice it is
        /// empty.
        /// </summary>
        public override List<PiecePosition> SecondValidPositions(ILogicBoard board)
        {
            var retList = new List<PiecePosition>();
            if (_pos != null)
            {
                retList.Add(_pos);
            }

            return retList;
        }
    }
    /// <summary>
    /// Shared base for the energy potions. _onUse is a static field of this abstract class, so one
    /// slot is raised by all four energy potions, while each subclass also raises its own
    /// OnSpecificUse.
    /// </summary>
    public abstract class EnergyPotionItem : OnlyOnItem<LogicVikingPiece>
    {
        private static CEventSlot<PiecePosition> _onUse = new CEventSlot<PiecePosition>();

        public static IEventRegister<PiecePosition> OnUse
        {
            get { return _onUse; }
        }

        protected abstract int RecoverValue(LogicVikingPiece viking);
        /// <summary>
        /// Order of steps: restore energy, notify the viking, raise the shared OnUse, then the
        /// subclass's own event. It always returns true because OnlyOnItem.UseLogic has already
        /// checked the target's type and IsValid.
        /// </summary>
        public sealed override bool UseOn(LogicVikingPiece viking, ILogicBoard board)
        {
            viking.Energy.Recover(RecoverValue(viking));
            viking.TriggerOnManaPotionUsed();
            _onUse.Trigger(viking.Position);
            TriggerSpecificUse(viking);

            return true;
        }
        /// <summary>
        /// Sealed, so every energy potion is offered only to vikings below maximum energy. A viking
        /// at full energy is neither listed nor accepted by UseLogic.
        /// </summary>
        public sealed override bool IsValid(LogicVikingPiece viking)
        {
            return viking.Energy.Current < viking.Energy.Maximum;
        }

        /// <summary>
        /// Each subclass raises its own static slot here, so listeners can tell which potion was
        /// drunk.
        /// </summary>
        public abstract void TriggerSpecificUse(LogicVikingPiece viking);
    }
    public class SmallEnergyPotionItem : EnergyPotionItem
    {
        private SmallEnergyPotionItem() { }
        private static readonly SmallEnergyPotionItem _instance = new SmallEnergyPotionItem();
        private static CEventSlot<PiecePosition> _onSpecificUse = new CEventSlot<PiecePosition>();

        public static SmallEnergyPotionItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition> OnSpecificUse
        {
            get { return _onSpecificUse; }
        }

        public override void TriggerSpecificUse(LogicVikingPiece viking)
        {
            _onSpecificUse.Trigger(viking.Position);
        }
        public override string ToString()
        {
            return "EnergySmall";
        }
        /// <summary>
        /// The small potion passes 2 to Recover.
        /// </summary>
        protected sealed override int RecoverValue(LogicVikingPiece viking)
        {
            return 2;
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 300;
            }
        }
    }
    public class MinorEnergyPotionItem : EnergyPotionItem
    {
        private MinorEnergyPotionItem() { }
        private static readonly MinorEnergyPotionItem _instance = new MinorEnergyPotionItem();
        private static CEventSlot<PiecePosition> _onSpecificUse = new CEventSlot<PiecePosition>();

        public static MinorEnergyPotionItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition> OnSpecificUse
        {
            get { return _onSpecificUse; }
        }
        public override void TriggerSpecificUse(LogicVikingPiece viking)
        {
            _onSpecificUse.Trigger(viking.Position);
        }

        public override string ToString()
        {
            return "EnergyMinor";
        }
        /// <summary>
        /// The minor potion passes 1 to Recover, the smallest of the four.
        /// </summary>
        protected sealed override int RecoverValue(LogicVikingPiece viking)
        {
            return 1;
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 75;
            }
        }
    }
    public class MajorEnergyPotionItem : EnergyPotionItem
    {
        private MajorEnergyPotionItem() { }
        private static readonly MajorEnergyPotionItem _instance = new MajorEnergyPotionItem();
        private static CEventSlot<PiecePosition> _onSpecificUse = new CEventSlot<PiecePosition>();

        public static MajorEnergyPotionItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition> OnSpecificUse
        {
            get { return _onSpecificUse; }
        }
        public override void TriggerSpecificUse(LogicVikingPiece viking)
        {
            _onSpecificUse.Trigger(viking.Position);
        }
        public override string ToString()
        {
            return "EnergyMajor";
        }
        /// <summary>
        /// The major potion passes 3 to Recover.
        /// </summary>
        protected sealed override int RecoverValue(LogicVikingPiece viking)
        {
            return 3;
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 675;
            }
        }
    }
    public class FullEnergyPotionItem : EnergyPotionItem
    {
        private FullEnergyPotionItem() { }
        private static readonly FullEnergyPotionItem _instance = new FullEnergyPotionItem();
        private static CEventSlot<PiecePosition> _onSpecificUse = new CEventSlot<PiecePosition>();

        public static FullEnergyPotionItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition> OnSpecificUse
        {
            get { return _onSpecificUse; }
        }
        public override void TriggerSpecificUse(LogicVikingPiece viking)
        {
            _onSpecificUse.Trigger(viking.Position);
        }
        public override string ToString()
        {
            return "EnergyFull";
        }
        /// <summary>
        /// Passes the maximum itself, regardless of current energy. Example: with maximum 6 and
        /// current 2, Recover receives 6; how the excess is treated is up to Recover.
        /// </summary>
        protected sealed override int RecoverValue(LogicVikingPiece viking)
        {
            return viking.Energy.Maximum;
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 1125;
            }
        }
    }
    /// <summary>
    /// Shared base for the life potions, built the same way as EnergyPotionItem but working on
    /// Life. Its static OnUse slot is shared by all four life potions.
    /// </summary>
    public abstract class LifePotionItem : OnlyOnItem<LogicVikingPiece>
    {
        private static CEventSlot<PiecePosition> _onUse = new CEventSlot<PiecePosition>();

        public static IEventRegister<PiecePosition> OnUse
        {
            get { return _onUse; }
        }

        protected abstract int HealValue(LogicVikingPiece viking);
        /// <summary>
        /// Order of steps: heal, notify the viking, raise the shared OnUse, then the subclass's own
        /// event. Returns true because the target was already checked.
        /// </summary>
        public sealed override bool UseOn(LogicVikingPiece viking, ILogicBoard board)
        {
            viking.Life.Heal(HealValue(viking));
            viking.TriggerOnLifePotionUsed();
            _onUse.Trigger(viking.Position);
            TriggerSpecificUse(viking);

            return true;
        }
        /// <summary>
        /// Sealed, so a viking at full life is never listed as a target for any life potion.
        /// </summary>
        public sealed override bool IsValid(LogicVikingPiece viking)
        {
            return viking.Life.CurrentLife < viking.Life.MaxLife;
        }

        public abstract void TriggerSpecificUse(LogicVikingPiece viking);
    }
    public class SmallLifePotionItem : LifePotionItem
    {
        private SmallLifePotionItem() { }
        private static readonly SmallLifePotionItem _instance = new SmallLifePotionItem();
        private static CEventSlot<PiecePosition> _onSpecificUse = new CEventSlot<PiecePosition>();

        public static SmallLifePotionItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition> OnSpecificUse
        {
            get { return _onSpecificUse; }
        }
        public override void TriggerSpecificUse(LogicVikingPiece viking)
        {
            _onSpecificUse.Trigger(viking.Position);
        }
        public override string ToString()
        {
            return "HealthSmall";
        }
        /// <summary>
        /// The small potion passes 2 to Heal.
        /// </summary>
        protected sealed override int HealValue(LogicVikingPiece viking)
        {
            return 2;
        }
        /// <summary>
        /// SellPrice is separate from GetPrice, which returns 200 for this potion.
        /// </summary>
        public sealed override uint SellPrice
        {
            get
            {
                return 150;
            }
        }
    }
    public class MinorLifePotionItem : LifePotionItem
    {
        private MinorLifePotionItem() { }
        private static readonly MinorLifePotionItem _instance = new MinorLifePotionItem();
        private static CEventSlot<PiecePosition> _onSpecificUse = new CEventSlot<PiecePosition>();

        public static MinorLifePotionItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition> OnSpecificUse
        {
            get { return _onSpecificUse; }
        }
        public override void TriggerSpecificUse(LogicVikingPiece viking)
        {
            _onSpecificUse.Trigger(viking.Position);
        }
        public override string ToString()
        {
            return "HealthMinor";
        }
        /// <summary>
        /// The minor potion passes 1 to Heal.
        /// </summary>
        protected sealed override int HealValue(LogicVikingPiece viking)
        {
            return 1;
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 52;
            }
        }
    }
    public class MajorLifePotionItem : LifePotionItem
    {
        private MajorLifePotionItem() { }
        private static readonly MajorLifePotionItem _instance = new MajorLifePotionItem();
        private static CEventSlot<PiecePosition> _onSpecificUse = new CEventSlot<PiecePosition>();

        public static MajorLifePotionItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition> OnSpecificUse
        {
            get { return _onSpecificUse; }
        }
        public override void TriggerSpecificUse(LogicVikingPiece viking)
        {
            _onSpecificUse.Trigger(viking.Position);
        }
        public override string ToString()
        {
            return "HealthMajor";
        }
        /// <summary>
        /// The major potion passes 3 to Heal.
        /// </summary>
        protected sealed override int HealValue(LogicVikingPiece viking)
        {
            return 3;
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 450;
            }
        }
    }
    public class FullLifePotionItem : LifePotionItem
    {
        private FullLifePotionItem() { }
        private static readonly FullLifePotionItem _instance = new FullLifePotionItem();
        private static CEventSlot<PiecePosition> _onSpecificUse = new CEventSlot<PiecePosition>();

        public static FullLifePotionItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition> OnSpecificUse
        {
            get { return _onSpecificUse; }
        }
        public override void TriggerSpecificUse(LogicVikingPiece viking)
        {
            _onSpecificUse.Trigger(viking.Position);
        }
        public override string ToString()
        {
            return "HealthFull";
        }
        /// <summary>
        /// Passes MaxLife regardless of current life. Example: MaxLife 8 and CurrentLife 5 gives
        /// Heal(8).
        /// </summary>
        protected sealed override int HealValue(LogicVikingPiece viking)
        {
            return viking.Life.MaxLife;
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 1125;
            }
        }
    }
    /// <summary>
    /// Restores life and energy by 2 each, and Healer and Renergizer both count it. It does not
    /// derive from the potion bases, so it raises only its own OnUse and not the potion events or
    /// the viking's potion triggers.
    /// </summary>
    public class MinorRejuvenationItem : OnlyOnItem<LogicVikingPiece>
    {
        private MinorRejuvenationItem() { }
        private static readonly MinorRejuvenationItem _instance = new MinorRejuvenationItem();
        private static CEventSlot<PiecePosition> _onUse = new CEventSlot<PiecePosition>();

        public static MinorRejuvenationItem Instance
        {
            get { return _instance; }
        }
        public override string ToString()
        {
            return "MinorRejuvenation";
        }
        public static IEventRegister<PiecePosition> OnUse
        {
            get { return _onUse; }
        }
        public sealed override bool UseOn(LogicVikingPiece viking, ILogicBoard board)
        {
            // The event fires before the stats change, so listeners that read the viking at that
            // moment see the old values.
            _onUse.Trigger(viking.Position);
            viking.Life.Heal(2);
            viking.Energy.Recover(2);

            return true;
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 675;
            }
        }
        /// <summary>
        /// Valid when either stat is below its maximum, so a viking missing only energy still
        /// qualifies.
        /// </summary>
        public sealed override bool IsValid(LogicVikingPiece viking)
        {
            return viking.Life.CurrentLife < viking.Life.MaxLife || viking.Energy.Current < viking.Energy.Maximum;
        }
    }
    public class RejuvenationItem : OnlyOnItem<LogicVikingPiece>
    {
        private RejuvenationItem() { }
        private static readonly RejuvenationItem _instance = new RejuvenationItem();
        private static CEventSlot<PiecePosition> _onUse = new CEventSlot<PiecePosition>();
        public static RejuvenationItem Instance
        {
            get { return _instance; }
        }
        public override string ToString()
        {
            return "Rejuvenation";
        }
        public static IEventRegister<PiecePosition> OnUse
        {
            get { return _onUse; }
        }
        public sealed override bool UseOn(LogicVikingPiece viking, ILogicBoard board)
        {
            _onUse.Trigger(viking.Position);
            // Passes exactly the missing amounts. Example: life 3 of 10 and energy 1 of 4 give
            // Heal(7) and Recover(3).
            viking.Life.Heal(viking.Life.MaxLife - viking.Life.CurrentLife);
            viking.Energy.Recover(viking.Energy.Maximum - viking.Energy.Current);

            return true;
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 1500;
            }
        }
        /// <summary>
        /// Same rule as MinorRejuvenation: at least one of the two stats must be below its maximum.
        /// </summary>
        public sealed override bool IsValid(LogicVikingPiece viking)
        {
            return viking.Life.CurrentLife < viking.Life.MaxLife || viking.Energy.Current < viking.Energy.Maximum;
        }
    }
    /// <summary>
    /// Gives a viking a shield status. Its duration counts the viking's OnHitTaken event: 1 here, 2
    /// for HeavyArmor. IsValid is not overridden, so every viking is a valid target.
    /// </summary>
    public class ArmorItem : OnlyOnItem<LogicVikingPiece>
    {
        private ArmorItem() { }
        private static readonly ArmorItem _instance = new ArmorItem();
        private static CEventSlot<PiecePosition> _onUse = new CEventSlot<PiecePosition>();

        public static ArmorItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition> OnUse
        {
            get { return _onUse; }
        }
        public override string ToString()
        {
            return "Armor";
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 150;
            }
        }
        public sealed override bool UseOn(LogicVikingPiece viking, ILogicBoard board)
        {
            // A new duration and a new ShieldStatus are built on each use, tied to this board and
            // to this viking's OnHitTaken.
            var ctdd = new CountTickTriggerDuration(board, viking.OnHitTaken, 1);
            viking.AddStatus(new LogicPiece.ShieldStatus(), ctdd);
            _onUse.Trigger(viking.Position);
            return true;
        }
    }
    public class HeavyArmorItem : OnlyOnItem<LogicVikingPiece>
    {
        private HeavyArmorItem() { }
        private static readonly HeavyArmorItem _instance = new HeavyArmorItem();
        private static CEventSlot<PiecePosition> _onUse = new CEventSlot<PiecePosition>();

        public static HeavyArmorItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition> OnUse
        {
            get { return _onUse; }
        }
        public override string ToString()
        {
            return "HeavyArmor";
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 375;
            }
        }
        public sealed override bool UseOn(LogicVikingPiece viking, ILogicBoard board)
        {
            // Same as ArmorItem except the duration count is 2.
            var ctdd = new CountTickTriggerDuration(board, viking.OnHitTaken, 2);
            viking.AddStatus(new LogicPiece.ShieldStatus(), ctdd);
            _onUse.Trigger(viking.Position);
            return true;
        }
    }
    public class SaltItem : OnlyOnItem<LogicVikingPiece>
    {
        private SaltItem() { }
        private static readonly SaltItem _instance = new SaltItem();
        private static CEventSlot<PiecePosition> _onUse = new CEventSlot<PiecePosition>();

        public static SaltItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition> OnUse
        {
            get { return _onUse; }
        }

        public override string ToString()
        {
            return "Salt";
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 112;
            }
        }
        public sealed override bool UseOn(LogicVikingPiece viking, ILogicBoard board)
        {
            // The salt status gets an attack-count duration of 1 bound to this viking. Any viking
            // is a valid target, because IsValid keeps its default.
            viking.AddStatus(new LogicPiece.SaltStatus(), new DurationFactory.AttackCountInstance(1, viking));
            _onUse.Trigger(viking.Position);
            return true;
        }
    }
    public class VibroAxeItem : OnlyOnItem<LogicVikingPiece>
    {
        private VibroAxeItem() { }
        private static readonly VibroAxeItem _instance = new VibroAxeItem();
        private static CEventSlot<PiecePosition> _onUse = new CEventSlot<PiecePosition>();

        public static VibroAxeItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition> OnUse
        {
            get { return _onUse; }
        }
        public override string ToString()
        {
            return "VibroAxe";
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 600;
            }
        }
        public sealed override bool UseOn(LogicVikingPiece viking, ILogicBoard board)
        {
            // Unlike the armor and salt items, the status is given DurationFactory.Forever, with
            // no count.
            viking.AddStatus(new LogicPiece.VibroAxeStatus(), DurationFactory.Forever);
            _onUse.Trigger(viking.Position);
            return true;
        }
    }
    /// <summary>
    /// Aimed at a piece of type IReactablePiece that reports it would react. Using it makes that
    /// piece react at once.
    /// </summary>
    public class RageItem : OnlyOnItem<IReactablePiece>
    {
        private RageItem() { }
        private static readonly RageItem _instance = new RageItem();
        private static CEventSlot<PiecePosition> _onUse = new CEventSlot<PiecePosition>();

        public static RageItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition> OnUse
        {
            get { return _onUse; }
        }
        public override string ToString()
        {
            return "Rage";
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 150;
            }
        }
        public sealed override bool UseOn(IReactablePiece t, ILogicBoard board)
        {
            // null is passed to both React here and WillReact in IsValid, so the check and the
            // action use the same argument.
            t.React(null);
            _onUse.Trigger(t.Position);
            return true;
        }
        public sealed override bool IsValid(IReactablePiece enemy)
        {
            return enemy.WillReact(null);
        }
    }
    /// <summary>
    /// Every CLogicEnemy is a valid target. Using it adds a FrozenStatus with
    /// DurationFactory.Forever.
    /// </summary>
    public class IceRifleItem : OnlyOnItem<CLogicEnemy>
    {
        private IceRifleItem() { }
        private static readonly IceRifleItem _instance = new IceRifleItem();
        private static CEventSlot<PiecePosition> _onUse = new CEventSlot<PiecePosition>();

        public static IceRifleItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition> OnUse
        {
            get { return _onUse; }
        }
        public override string ToString()
        {
            return "IceRifle";
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 375;
            }
        }
        public override bool UseOn(CLogicEnemy t, ILogicBoard board)
        {
            // Each use creates its own FrozenStatus object, and that object is what Apply passes
            // to Block and Remove passes to Release.
            var fStatus = new FrozenStatus();
            t.AddStatus(fStatus, DurationFactory.Forever);
            _onUse.Trigger(t.Position);
            return true;
        }
        public sealed override bool IsValid(CLogicEnemy enemy)
        {
            return true;
        }

        /// <summary>
        /// Apply blocks the enemy's CanAttack with this object and reports success; Remove releases
        /// it with the same object, so Apply and Remove must run on one instance.
        /// </summary>
        public class FrozenStatus : BaseStatus<CLogicEnemy>
        {
            public FrozenStatus() { }
            public override bool Apply(CLogicEnemy piece)
            {
                piece.CanAttack.Block(this);
                return true;
            }
            public override void Remove(CLogicEnemy piece)
            {
                piece.CanAttack.Release(this);
            }
        }
    }
    /// <summary>
    /// One-step item that queues a single hit on one chosen cell.
    /// </summary>
    public class OrbitalStrikeItem : NonEmptyItem
    {
        private OrbitalStrikeItem() { }
        private static readonly OrbitalStrikeItem _instance = new OrbitalStrikeItem();
        private static CEventSlot<PiecePosition> _onUse = new CEventSlot<PiecePosition>();

        public static OrbitalStrikeItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<PiecePosition> OnUse
        {
            get { return _onUse; }
        }

        public override string ToString()
        {
            return "OrbitalStrike";
        }

        public override bool UseLogic(ILogicBoard board, params PiecePosition[] positions)
        {
            if (positions.Length == 0)
                return false;

            // Only positions[0] is used. The hit has a null source, DefaultVikingHit(2) and -1,
            // the same arguments Chaos uses.
            var cCommand = board.CommandFactory.CreateHitCommand(null, positions[0], HitInfo.DefaultVikingHit(2), -1);
            board.GameStack.AddCommand(cCommand);
            // OnUse is raised right after the command is queued on the game stack.
            _onUse.Trigger(positions[0]);

            return true;
        }
        /// <summary>
        /// Targets are occupied non-viking cells. SecondValidPositions is always empty, which marks
        /// this as a one-step item.
        /// </summary>
        public override List<PiecePosition> ValidPositions(ILogicBoard board)
        {
            var retList = new List<PiecePosition>();
            foreach (IPiece p in board)
            {
                if (!p.IsEmpty && !p.IsViking)
                    retList.Add(p.Position);
            }

            return retList;
        }

        public override List<PiecePosition> SecondValidPositions(ILogicBoard board)
        {
            return new List<PiecePosition>();
        }

        public sealed override uint SellPrice
        {
            get
            {
                return 225;
            }
        }
    }
    /// <summary>
    /// One-step item: the chosen cell selects a whole row by its Y coordinate.
    /// </summary>
    public class LaserSweepItem : NonEmptyItem
    {
        private LaserSweepItem() { }
        private static readonly LaserSweepItem _instance = new LaserSweepItem();
        private static CEventSlot<int> _onUseLine = new CEventSlot<int>();
        private static CEventSlot<List<PiecePosition>> _onUsePositions = new CEventSlot<List<PiecePosition>>();
        private static CEventSlot<PiecePosition> _onUsePosition = new CEventSlot<PiecePosition>();

        public static LaserSweepItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister<int> OnUseLine
        {
            get { return _onUseLine; }
        }
        public static IEventRegister<List<PiecePosition>> OnUsePositions
        {
            get { return _onUsePositions; }
        }
        public static IEventRegister<PiecePosition> OnUsePosition
        {
            get { return _onUsePosition; }
        }

        public override string ToString()
        {
            return "LaserSweep";
        }

        public override bool UseLogic(ILogicBoard board, params PiecePosition[] positions)
        {
            if (positions.Length == 0)
                return false;

            // Only Y is used. Example: choosing (4,2) sweeps row 2, whatever the X.
            var line = positions[0].Y;
            var cCommand = board.CommandFactory.LaseSweep(null, line, HitInfo.DefaultVikingHit(2), -1);
            board.GameStack.AddCommand(cCommand);

            var retList = new List<PiecePosition>();
            // The reported cells are ValidPositions filtered to the swept row. Example: with an
            // enemy at (1,2), a viking at (3,2) and an empty (5,2), only (1,2) is reported.
            var lpList = this.ValidPositions(board);
            foreach(var pos in lpList)
                if (pos.Y == line)
                    retList.Add(pos);
            
            _onUsePositions.Trigger(retList);

            return true;
        }
        public override List<PiecePosition> ValidPositions(ILogicBoard board)
        {
            var retList = new List<PiecePosition>();
            foreach (IPiece p in board)
            {
                if (!p.IsEmpty && !p.IsViking)
                    retList.Add(p.Position);
            }

            return retList;
        }

        public override List<PiecePosition> SecondValidPositions(ILogicBoard board)
        {
            return new List<PiecePosition>();
        }

        public sealed override uint SellPrice
        {
            get
            {
                return 750;
            }
        }
    }
    /// <summary>
    /// Base for items that need no target. QuickUse is true and both position lists are empty.
    /// UseLogic ignores any positions passed and calls UseDirectLogic. These members are sealed, so
    /// subclasses cannot add targeting.
    /// </summary>
    public abstract class DirectUseItem : NonEmptyItem
    {
        public sealed override bool QuickUse
        {
            get { return true; }
        }
        
        public sealed override bool UseLogic(ILogicBoard board, params PiecePosition[] positions)
        {
            return UseDirectLogic(board);
        }
        protected abstract bool UseDirectLogic(ILogicBoard board);

        public sealed override List<PiecePosition> ValidPositions(ILogicBoard board)
        {
            return new List<PiecePosition>();
        }
        public sealed override List<PiecePosition> SecondValidPositions(ILogicBoard board)
        {
            return new List<PiecePosition>();
        }
    }
    /// <summary>
    /// Queues hits on up to five distinct, randomly chosen occupied cells.
    /// </summary>
    public class ChaosItem : DirectUseItem
    {
        private ChaosItem() { }
        private static readonly ChaosItem _instance = new ChaosItem();
        private static CEventSlot _onUseInstance = new CEventSlot();
        private static CEventSlot<List<PiecePosition>> _onUsePositions = new CEventSlot<List<PiecePosition>>();
        private static CEventSlot<PiecePosition> _onUsePosition = new CEventSlot<PiecePosition>();

        public static ChaosItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister OnUseInstance
        {
            get { return _onUseInstance; }
        }
        public static IEventRegister<List<PiecePosition>> OnUsePositions
        {
            get { return _onUsePositions; }
        }
        public static IEventRegister<PiecePosition> OnUsePosition
        {
            get { return _onUsePosition; }
        }

        public override string ToString()
        {
            return "Chaos";
        }

        protected sealed override bool UseDirectLogic(ILogicBoard board)
        {
            // Candidates are all occupied cells, vikings included; only IsEmpty is checked.
            var lstPositions = new List<PiecePosition>();
            foreach (IPiece p in board)
            {
                if (!p.IsEmpty)
                    lstPositions.Add(p.Position);
            }
            // OnUseInstance fires only when something can be hit. The method still returns true on
            // an empty board, so the use is still broadcast.
            if (lstPositions.Count > 0)
                _onUseInstance.Trigger();

            var posTriggered = new List<PiecePosition>();

            // Counts down from 5 and stops early when candidates run out. Example: 3 occupied
            // cells give 3 hits, and 8 give 5.
            for (int i = 5; lstPositions.Count > 0 && i > 0; i--)
            {
                // The int overload of Range excludes its upper bound, so the index is always in
                // range. RemoveAt keeps the same cell from being picked twice.
                var randPos = UnityEngine.Random.Range(0, lstPositions.Count);
                var pos = lstPositions[randPos];
                lstPositions.RemoveAt(randPos);
                // The capsule raises OnUsePosition for this cell when the hit result is delivered.
                // pos is declared inside the loop, so each callback captures its own cell.
                var cCommand = board.CommandFactory.CreateHitCommand(null, pos, HitInfo.DefaultVikingHit(2), -1, new ActionEventCapsule<IHitResult>((hr) =>
                {
                    _onUsePosition.Trigger(pos);
                }));
                posTriggered.Add(pos);
                board.GameStack.AddCommand(cCommand);
            }

            // Every chosen cell is reported at once, right after all the commands are queued. The
            // list may be empty.
            _onUsePositions.Trigger(posTriggered);

            return true;
        }

        public sealed override uint SellPrice
        {
            get
            {
                return 450;
            }
        }
    }
    /// <summary>
    /// Makes every piece on the board that would react, react, and reports which ones did.
    /// </summary>
    public class MassRageItem : DirectUseItem
    {
        private MassRageItem() { }
        private static readonly MassRageItem _instance = new MassRageItem();
        private static CEventSlot _onUseInstance = new CEventSlot();
        private static CEventSlot<List<PiecePosition>> _onUsePositions = new CEventSlot<List<PiecePosition>>();
        private static CEventSlot<PiecePosition> _onUsePosition = new CEventSlot<PiecePosition>();

        public static MassRageItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister OnUseInstance
        {
            get { return _onUseInstance; }
        }
        public static IEventRegister<List<PiecePosition>> OnUsePositions
        {
            get { return _onUsePositions; }
        }
        public static IEventRegister<PiecePosition> OnUsePosition
        {
            get { return _onUsePosition; }
        }

        public override string ToString()
        {
            return "MassRage";
        }

        protected sealed override bool UseDirectLogic(ILogicBoard board)
        {
            bool hasTriggered = false;

            var posList = new List<PiecePosition>();
            foreach (IPiece piece in board)
            {
                // The same WillReact(null) test RageItem uses, applied to every IPiece on the
                // board.
                if (!piece.WillReact(null)) continue;

                // Reactions happen one by one during the board enumeration, and each is followed
                // by its own OnUsePosition event.
                piece.React(null);
                _onUsePosition.Trigger(piece.Position);
                posList.Add(piece.Position);
                hasTriggered = true;
            }

            // If nothing reacted, returning false stops NonEmptyItem from broadcasting, and
            // neither summary event fires.
            if (!hasTriggered)
                return false;

            _onUseInstance.Trigger();
            _onUsePositions.Trigger(posList);

            return true;
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 750;
            }
        }
    }

    public class TimeMachineFowardItem : DirectUseItem
    {
        private TimeMachineFowardItem() { }
        private static readonly TimeMachineFowardItem _instance = new TimeMachineFowardItem();
        private static CEventSlot _onUseInstance = new CEventSlot();

        public static TimeMachineFowardItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister OnUse
        {
            get { return _onUseInstance; }
        }

        public override string ToString()
        {
            return "TimeMachineFoward";
        }

        protected sealed override bool UseDirectLogic(ILogicBoard board)
        {
            // The event fires first, then the board's duration tracker is advanced.
            _onUseInstance.Trigger();
            board.Duration.TimeMachineFoward();
            return true;
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 375;
            }
        }
    }

    public class TimeMachineSlowItem : DirectUseItem
    {
        private TimeMachineSlowItem() { }
        private static readonly TimeMachineSlowItem _instance = new TimeMachineSlowItem();
        private static CEventSlot _onUseInstance = new CEventSlot();

        public static TimeMachineSlowItem Instance
        {
            get { return _instance; }
        }
        public static IEventRegister OnUse
        {
            get { return _onUseInstance; }
        }

        public override string ToString()
        {
            return "TimeMachineSlow";
        }

        protected sealed override bool UseDirectLogic(ILogicBoard board)
        {
            // The event fires first, then TimeMachineSlow is called with 2.
            _onUseInstance.Trigger();
            board.Duration.TimeMachineSlow(2);
            return true;
        }
        public sealed override uint SellPrice
        {
            get
            {
                return 375;
            }
        }
    }

    /// <summary>
    /// Empty is not in AllItems, so Random never returns it.
    /// </summary>
    public static IItem Empty
    {
        get { return CEmptyItem.Instance; }
    }

    /// <summary>
    /// Each accessor returns that item's singleton typed as IItem, so repeated reads give the same
    /// object.
    /// </summary>
    public static IItem SmallLifePotion
    {
        get { return SmallLifePotionItem.Instance; }
    }
    public static IItem MinorLifePotion
    {
        get { return MinorLifePotionItem.Instance; }
    }
    public static IItem MajorLifePotion
    {
        get { return MajorLifePotionItem.Instance; }
    }
    public static IItem FullLifePotion
    {
        get { return FullLifePotionItem.Instance; }
    }
    public static IItem SmallEnergyPotion
    {
        get { return SmallEnergyPotionItem.Instance; }
    }
    public static IItem MinorEnergyPotion
    {
        get { return MinorEnergyPotionItem.Instance; }
    }
    public static IItem MajorEnergyPotion
    {
        get { return MajorEnergyPotionItem.Instance; }
    }
    public static IItem FullEnergyPotion
    {
        get { return FullEnergyPotionItem.Instance; }
    }

    public static IItem Teleport
    {
        get { return TeleporterItem.Instance; }
    }
    public static IItem Replecement
    {
        get { return ReplecementItem.Instance; }
    }
    public static IItem MinorRejuvenation
    {
        get { return MinorRejuvenationItem.Instance; }
    }
    public static IItem Rejuvenation
    {
        get { return RejuvenationItem.Instance; }
    }
    public static IItem OrbitalStrike
    {
        get { return OrbitalStrikeItem.Instance; }
    }
    public static IItem LaserSweep
    {
        get { return LaserSweepItem.Instance; }
    }
    public static IItem Salt
    {
        get { return SaltItem.Instance; }
    }
    public static IItem Armor
    {
        get { return ArmorItem.Instance; }
    }
    public static IItem HeavyArmor
    {
        get { return HeavyArmorItem.Instance; }
    }
    public static IItem VibroAxe
    {
        get { return VibroAxeItem.Instance; }
    }
    public static IItem Rage
    {
        get { return RageItem.Instance; }
    }
    public static IItem IceRifle
    {
        get { return IceRifleItem.Instance; }
    }
    public static IItem MassRage
    {
        get { return MassRageItem.Instance; }
    }

    public static IItem TimeMachineFoward
    {
        get { return TimeMachineFowardItem.Instance; }
    }
    public static IItem TimeMachineSlow
    {
        get { return TimeMachineSlowItem.Instance; }
    }

    public static IItem Chaos
    {
        get { return ChaosItem.Instance; }
    }

    /// <summary>
    /// Builds a new list of 24 items on each read, leaving out Empty; changing the returned list
    /// affects nothing else. Random indexes into this order.
    /// </summary>
    public static List<IItem> AllItems
    {
        get
        {
            return new List<IItem>()
            {
                SmallLifePotion, MinorLifePotion, MajorLifePotion, FullLifePotion, 
                SmallEnergyPotion, MinorEnergyPotion, MajorEnergyPotion, FullEnergyPotion,
                
                Teleport, Replecement,
                MinorRejuvenation, Rejuvenation,
                OrbitalStrike, LaserSweep, Salt,
                Armor, HeavyArmor, VibroAxe,
                Rage, IceRifle, MassRage,

                TimeMachineFoward, TimeMachineSlow, Chaos,
            };
        }
    }

    /// <summary>
    /// True for the four life potions and both rejuvenation items. The type tests are independent,
    /// so their order does not matter.
    /// </summary>
    public static bool Healer(IItem item)
    {
        if (item is SmallLifePotionItem) return true;
        if (item is MinorLifePotionItem) return true;
        if (item is MajorLifePotionItem) return true;
        if (item is FullLifePotionItem) return true;
        if (item is MinorRejuvenationItem) return true;
        if (item is RejuvenationItem) return true;

        return false;
    }
    /// <summary>
    /// True for the four energy potions and both rejuvenation items; the rejuvenation items count
    /// as both healer and energizer.
    /// </summary>
    public static bool Renergizer(IItem item)
    {
        if (item is SmallEnergyPotionItem) return true;
        if (item is MinorEnergyPotionItem) return true;
        if (item is MajorEnergyPotionItem) return true;
        if (item is FullEnergyPotionItem) return true;
        if (item is MinorRejuvenationItem) return true;
        if (item is RejuvenationItem) return true;

        return false;
    }

    /// <summary>
    /// A price table independent of SellPrice; for example SmallLifePotion gives 200 here but sells
    /// for 150. null gives 0, and anything unmatched, the empty item included, gives 30.
    /// </summary>
    public static uint GetPrice(IItem item)
    {
        if (item == null)
            return 0;

        if (item is SmallLifePotionItem) return 200;
        if (item is MinorLifePotionItem) return 70;
        if (item is MajorLifePotionItem) return 600;
        if (item is FullLifePotionItem) return 1500;

        if (item is SmallEnergyPotionItem) return 400;
        if (item is MinorEnergyPotionItem) return 100;
        if (item is MajorEnergyPotionItem) return 900;
        if (item is FullEnergyPotionItem) return 1500;

        if (item is TeleporterItem) return 800;
        if (item is ReplecementItem) return 200;
        if (item is MinorRejuvenationItem) return 900;
        if (item is RejuvenationItem) return 2000;
        if (item is OrbitalStrikeItem) return 300;
        if (item is SaltItem) return 150;

        if (item is ArmorItem) return 200;
        if (item is HeavyArmorItem) return 500;
        if (item is VibroAxeItem) return 800;

        if (item is RageItem) return 200;
        if (item is IceRifleItem) return 500;
        if (item is MassRageItem) return 1000;

        if (item is TimeMachineFowardItem) return 500;
        if (item is TimeMachineSlowItem) return 500;
        if (item is ChaosItem) return 600;
        if (item is LaserSweepItem) return 1000;

        return 30;
    }

    /// <summary>
    /// Reads a new AllItems list, then the int Range excludes Count, so the index runs from 0 to
    /// 23.
    /// </summary>
    public static IItem Random
    {
        get
        {
            var items = AllItems;
            return items[UnityEngine.Random.Range(0, items.Count)];
        }
    }

    /// <summary>
    /// Base for every real item. Use is not virtual: it runs UseLogic and broadcasts through
    /// CLogicBoard.EventBroadcaster only when that returns true. Subclasses therefore report
    /// failure simply by returning false from UseLogic.
    /// </summary>
    public abstract class NonEmptyItem : IItem
    {
        protected NonEmptyItem() { }

        public bool IsEmpty
        {
            get { return false; }
        }

        public bool Use(ILogicBoard board, params PiecePosition[] positions)
        {
            var retVal = UseLogic(board, positions);
            if (retVal)
            {
                NotifyUse();
            }
            return retVal;
        }
        private void NotifyUse()
        {
            CLogicBoard.EventBroadcaster.TriggerItemUse(this);
        }
        public abstract bool UseLogic(ILogicBoard board, params PiecePosition[] positions);
        public abstract List<PiecePosition> ValidPositions(ILogicBoard board);
        public abstract List<PiecePosition> SecondValidPositions(ILogicBoard board);

        /// <summary>
        /// Does nothing by default; only the items that hold a pending selection override it.
        /// </summary>
        public virtual void RemoveFocus()
        {

        }

        public virtual bool QuickUse
        {
            get { return false; }
        }

        public abstract uint SellPrice
        {
            get;
        }
    }
    /// <summary>
    /// Base for items aimed at a single piece of type T. The same IsValid check filters the listed
    /// cells and gates UseLogic, so listing and use agree.
    /// </summary>
    public abstract class OnlyOnItem<T> : NonEmptyItem
    {
        protected OnlyOnItem() { }
        
        public override bool UseLogic(ILogicBoard board, params PiecePosition[] positions)
        {
            if (positions.Length == 0)
                return false;

            // Only positions[0] is read, and extra positions are ignored. The local is named
            // viking, but it can be any T.
            var viking = board.GetPiece(positions[0]);
            // The type test comes before the cast, so a mismatch returns false instead of
            // throwing. Example: an energy potion aimed at an enemy cell fails here, before
            // IsValid runs.
            if (!(viking is T) || !IsValid((T)viking))
                return false;

            // Whatever UseOn returns decides whether NonEmptyItem broadcasts the use.
            return UseOn((T)viking, board);
        }

        public abstract bool UseOn(T t, ILogicBoard board);
        public override List<PiecePosition> ValidPositions(ILogicBoard board)
        {
            var retList = new List<PiecePosition>();
            foreach (IPiece p in board)
            {
                if (p is T && IsValid((T)p))
                    retList.Add(p.Position);
            }

            return retList;
        }
        public override List<PiecePosition> SecondValidPositions(ILogicBoard board)
        {
            return new List<PiecePosition>();
        }

        /// <summary>
        /// Accepts every T by default; the armor, heavy armor, salt and vibro-axe items keep this
        /// default.
        /// </summary>
        public virtual bool IsValid(T viking)
        {
            return true;
        }
    }
}
