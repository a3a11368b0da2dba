/*
 * Base logic piece that every board piece builds on. It owns a life component, a component
 * container, a list of timed status effects, and events raised as hits land. Hit runs a fixed
 * sequence: a pre-hit hook, damage unless damage is being ignored, an optional counter-reaction,
 * then the hit and damage events. AddStatus wraps a status and its duration in a
 * PieceStatusInstance, which applies the effect and removes itself when the duration expires. The
 * nested status classes change a piece by toggling its damage immunity, its attack bonus or a
 * handler on its hit event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public abstract class LogicPiece : IPositionProvider, IReactablePiece, ILogicLifePiece, IPiece
{
    private PiecePosition m_position;
    /// <summary>
    /// Raised by TriggerSwapped, without arguments.
    /// </summary>
    private CEventSlot m_onPieceSwapped = new CEventSlot();
    /// <summary>
    /// Raised on every hit, even when damage is ignored, with the hit's source piece, which may be
    /// null.
    /// </summary>
    private CEventSlot<IPiece> m_onHitTaken = new CEventSlot<IPiece>();

    /// <summary>
    /// Default pieces start and cap at 1 life.
    /// </summary>
    public LogicPiece(PiecePosition pos, ILogicBoard board) : this(pos, board, 1)
    {
    }

    /// <summary>
    /// Starts at full life: the initial value equals the maximum.
    /// </summary>
    public LogicPiece(PiecePosition pos, ILogicBoard board, int life) : this(pos, board, life, life)
    {
    }

    readonly PieceComponentContainer _components;
    protected readonly ILife _lifeComponent;
    CEventSlot<int> _onDamageTaken = new CEventSlot<int>();
    CEventSlot<IPieceStatusInstance> _onAddStatus = new CEventSlot<IPieceStatusInstance>();

    readonly StatusContainer _status = new StatusContainer();

    /// <summary>
    /// The components container and the life component are built before Board is assigned. An
    /// override of BuildLifeComponent must therefore use its board argument, not Board. Because it
    /// runs before any subclass constructor body, it also cannot rely on fields that constructor
    /// sets.
    /// </summary>
    public LogicPiece(PiecePosition pos, ILogicBoard board, int initialLife, int maxLife)
    {
        _components = new PieceComponentContainer(this);
        _lifeComponent = BuildLifeComponent(initialLife, maxLife, board, this);
        Board = board;
        SetPosition(pos);
    }

    public ILifeComponent Life
    {
        get { return _lifeComponent; }
    }

    public IPieceComponentContainer Components
    {
        get { return _components; }
    }

    protected virtual ILife BuildLifeComponent(int initialLife, int maxLife, ILogicBoard board, IPiece owner)
    {
        return new LifeComponent(initialLife, maxLife, board, this);
    }

    public IEventRegister<IPiece> OnHitTaken
    {
        get { return m_onHitTaken; }
    }

    public IEventRegister<int> OnDamageTaken
    {
        get { return _onDamageTaken; }
    }

    public IEventRegister OnPieceSwapped
    {
        get { return m_onPieceSwapped; }
    }

    public IEventRegister<IPieceStatusInstance> OnAddStatus
    {
        get { return _onAddStatus; }
    }

    public void SetPosition(PiecePosition pos)
    {
        m_position = pos;
    }

    /// <summary>
    /// Damage is skipped in Hit while any request is held here; shield-like statuses request it
    /// with themselves as key and remove that request when they end.
    /// </summary>
    readonly ReverseSemaphore _ignoreDamage = new ReverseSemaphore();

    public IReverseSemaphore IgnoreDamage
    {
        get { return _ignoreDamage; }
    }

    /// <summary>
    /// Hit lets the piece react only while this is free.
    /// </summary>
    readonly Semaphore _canAttack = new Semaphore();

    public ISemaphore CanAttack
    {
        get { return _canAttack; }
    }

    public PiecePosition Position
    {
        get { return m_position; }
    }

    public virtual bool IsEmpty
    {
        get { return false; }
    }

    public virtual bool IsTrap
    {
        get { return false; }
    }

    public virtual bool IsChest
    {
        get { return false; }
    }

    public virtual bool IsViking
    {
        get { return false; }
    }

    public virtual bool IsGold
    {
        get { return false; }
    }

    public virtual bool IsMonster
    {
        get { return false; }
    }

    public virtual bool IsDestructable
    {
        get { return true; }
    }

    public virtual bool IsBoss
    {
        get { return false; }
    }

    protected ILogicBoard Board { get; private set; }

    public IPieceStatusContainer Status
    {
        get { return _status; }
    }

    public void TriggerSwapped()
    {
        m_onPieceSwapped.Trigger();
    }

    /// <summary>
    /// Every hit on a piece that is neither a viking nor empty raises the board's chain count,
    /// whatever the damage value.
    /// </summary>
    private int TakeDamage(IPiece source, int hitPower)
    {
        _lifeComponent.TakeDamage(hitPower);
        if (!IsViking && !IsEmpty)
        {
            Board.IncreaseChainCount();
        }

        return hitPower;
    }

    public virtual bool WillReact(IPiece aggressor)
    {
        return false;
    }

    public virtual void React(IPiece aggressor)
    {
    }

    /// <summary>
    /// Override point that lets a piece change how much damage a hit causes; the returned value
    /// becomes the accounted damage in the HitResult.
    /// </summary>
    protected virtual int TakeDamage2(IPiece source, IHitInfo hit)
    {
        return TakeDamage(source, hit.Intensity);
    }

    protected virtual void RecieveHit(IPiece source, IHitInfo hit)
    {
    }

    /// <summary>
    /// Sequence: RecieveHit always runs first, even when damage is ignored. Damage and a possible
    /// reaction come next, then OnHitTaken, then OnDamageTaken only if damage was processed.
    /// </summary>
    public IHitResult Hit(IPiece source, IHitInfo hit)
    {
        RecieveHit(source, hit);

        bool doTakeDamage = !IgnoreDamage.Requested;

        int damageAccounted = 0;
        if (doTakeDamage)
        {
            damageAccounted = TakeDamage2(source, hit);
            // The reaction targets the source and requires the hit to allow reactions, the piece
            // to have survived, and attacking to be free. A killing blow therefore gets no
            // counter.
            if (hit.CanReact && Life.IsAlive && CanAttack.Free)
            {
                React(source);
            }
        }

        // Fires before OnDamageTaken; ElectricStatus hooks this event to strike the source back.
        m_onHitTaken.Trigger(source);

        if (doTakeDamage)
        {
            _onDamageTaken.Trigger(damageAccounted);
        }

        // When damage is ignored, the accounted damage is 0 while the initial intensity is still
        // reported.
        return new HitResult(this, hit.Intensity, damageAccounted);
    }

    /// <summary>
    /// Returns false without any change when the duration has already expired.
    /// </summary>
    public bool AddStatus(IPieceStatus status, IStartableDuration duration)
    {
        if (duration.IsExpired)
        {
            return false;
        }

        // A non-stacking status first clears every instance of the same runtime type. This happens
        // even if the new instance then fails to apply, so the piece can end up with none.
        if (!status.CanAcumulate)
        {
            _status.RemoveAll(status.GetType());
        }

        // Creating the instance applies the status; it is only valid if the status's Apply
        // accepted the piece.
        var instance = new PieceStatusInstance(this, status, duration);
        if (instance.Valid)
        {
            _status.Add(instance);
            _onAddStatus.Trigger(instance);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Removes every status through its normal removal path, so each effect is undone, such as
    /// attack bonuses reversed.
    /// </summary>
    public void SayGoodbye()
    {
        _status.RemoveAll();
    }
    /// <summary>
    /// One applied status on one piece, alive until its duration expires or RemoveStatus is called.
    /// Piece is null whenever the instance is invalid or already removed.
    /// </summary>
    public class PieceStatusInstance : IPieceStatusInstance
    {
        IPieceStatus _status;
        IDuration _duration;
        IPiece _piece;

        CEventSlot _onExpiration = new CEventSlot();

        /// <summary>
        /// Returns early, leaving the instance invalid, for a null or expired duration or a refused
        /// Apply. Apply runs before the duration is started, so a refused status never starts the
        /// timer.
        /// </summary>
        public PieceStatusInstance(IPiece piece, IPieceStatus status, IStartableDuration duration)
        {
            _status = status;
            if (duration == null)
            {
                return;
            }

            if (duration.IsExpired)
            {
                return;
            }

            if (!status.Apply(piece))
            {
                return;
            }

            if (!duration.IsStarted)
            {
                duration.Start();
            }

            _piece = piece;

            _duration = duration;
            // Expiration of the duration drives removal.
            _duration.OnExpiration.Register(RemoveStatus);
        }

        public bool Valid
        {
            get { return _piece != null; }
        }

        public IEventRegister OnExpiration
        {
            get { return _onExpiration; }
        }

        public IPiece Piece
        {
            get { return _piece; }
        }

        public IPieceStatus Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Undoes the effect, unhooks itself from the duration, then fires OnExpiration; the owning
        /// StatusContainer listens to that to drop this entry.
        /// </summary>
        public void RemoveStatus()
        {
            _status.Remove(_piece);
            _piece = null;
            _duration.OnExpiration.Unregister(RemoveStatus);
            _onExpiration.Trigger();
        }
    }

    /// <summary>
    /// Ordered list of a piece's live status instances; each entry removes itself from the list
    /// when it expires.
    /// </summary>
    public class StatusContainer : IPieceStatusContainer
    {
        List<PieceStatusInstance> _status = new List<PieceStatusInstance>();

        public StatusContainer()
        {
        }

        public int Count
        {
            get { return _status.Count; }
        }

        public IPieceStatusInstance this[int id]
        {
            get { return _status[id]; }
        }

        public void Add(PieceStatusInstance status)
        {
            _status.Add(status);
            // Each removal of an instance, by timeout or by explicit call, takes it out of this
            // list.
            status.OnExpiration.Register(() => _status.Remove(status));
        }

        public void RemoveAll()
        {
            // Works on a copy because each RemoveStatus triggers the handler that deletes from
            // _status during the loop.
            var old = new List<PieceStatusInstance>(_status);

            for (int i = 0; i < old.Count; i++)
            {
                var status = old[i];
                status.RemoveStatus();
            }
        }

        /// <summary>
        /// Matches on the exact runtime type of the status, so subclasses of type are kept; it also
        /// logs each comparison.
        /// </summary>
        public void RemoveAll(Type type)
        {
            var old = new List<PieceStatusInstance>(_status);

            for (int i = 0; i < old.Count; i++)
            {
                var status = old[i];
                Debug.Log(string.Empty + status.Status + " == " + type + " = " + (status.Status.GetType() == type));
                if (status.Status.GetType() == type)
                {
                    status.RemoveStatus();
                }
            }
        }
    }

    /// <summary>
    /// Makes the piece ignore damage for as long as the status lasts.
    /// </summary>
    public class ShieldStatus : BaseStatus<LogicPiece>
    {
        public override bool Apply(LogicPiece p)
        {
            p.IgnoreDamage.Request(this);
            return true;
        }

        public override void Remove(LogicPiece p)
        {
            p.IgnoreDamage.RemoveRequest(this);
        }
    }

    /// <summary>
    /// Adds 1 to a viking's attack and takes it back on removal; SaltStatus does the same with 2.
    /// </summary>
    public class VibroAxeStatus : BaseStatus<LogicVikingPiece>
    {
        public override bool Apply(LogicVikingPiece p)
        {
            p.GivePermanentAttackBonus(1);
            return true;
        }

        public override void Remove(LogicVikingPiece p)
        {
            p.GivePermanentAttackBonus(-1);
        }
    }
    
    public class SaltStatus : BaseStatus<LogicVikingPiece>
    {
        public override bool Apply(LogicVikingPiece p)
        {
            p.GivePermanentAttackBonus(2);
            return true;
        }

        public override void Remove(LogicVikingPiece p)
        {
            p.GivePermanentAttackBonus(-2);
        }
    }

    public class ShadowStatus : BaseStatus<LogicPiece>
    {
        public override bool Apply(LogicPiece p)
        {
            p.IgnoreDamage.Request(this);
            return true;
        }

        public override void Remove(LogicPiece p)
        {
            p.IgnoreDamage.RemoveRequest(this);
        }
    }

    /// <summary>
    /// Counter-damage aura: each hit taken sends a hit of _shockPower back to the aggressor.
    /// </summary>
    public class ElectricStatus : BaseStatus<LogicPiece>
    {
        int _shockPower;
        LogicPiece _piece;

        public ElectricStatus(int ShockPower)
        {
            _shockPower = ShockPower;
        }

        public override bool Apply(LogicPiece p)
        {
            _piece = p;
            p.OnHitTaken.Register(Shock);
            return true;
        }

        private void Shock(IPiece agressor)
        {
            if (agressor != null)
            {
                // The shock has no source and cannot be reacted to. If the aggressor carries its
                // own ElectricStatus, its Shock receives null and does nothing, so two shocked
                // pieces cannot bounce hits forever.
                agressor.Hit(null, HitInfo.UnreactableVikingHit(_shockPower));
            }
        }

        public override void Remove(LogicPiece p)
        {
            p.OnHitTaken.Unregister(Shock);
        }
    }
}
