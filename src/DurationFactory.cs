/*
 * Creates durations that count down game ticks, player moves or viking attacks, and keeps the
 * tick- and move-based ones in a list that the game stack's post-tick event advances. On each
 * post-tick every listed duration gets OnTurnPass, and the expired ones are dropped afterwards.
 * The time-machine methods prune the same list first, then force-expire or lengthen what remains.
 * Forever durations and attack counters are never added to the list, so ticks and time-machine
 * calls do not reach them.
 */
using System.Collections.Generic;

public class DurationFactory : IDurationFactory {
    List<BaseDuration> m_validDurations = new List<BaseDuration>();

    public DurationFactory(IGameStack stack) {
        // This registration is what drives the listed durations; they count down only when the
        // stack fires its post-tick event.
        stack.Events.OnPosTick.Register(OnPosTick);        
    }

    public void TimeMachineFoward () {
        CheckValidsConsitency();
        // The loop walks a copy, so durations that expiration listeners add to m_validDurations,
        // for instance through GameTicks, do not change the list being walked.
        var clonedListFroeachs = new List<BaseDuration>(m_validDurations);

        for (int i = 0; i < clonedListFroeachs.Count; i++) {
            var dur = clonedListFroeachs[i];
            dur.ForceExpiration();
        }
    }

    public void TimeMachineSlow (int times) {
        CheckValidsConsitency();
        var clonedListFroeachs = new List<BaseDuration>(m_validDurations);
        
        for (int i = 0; i < clonedListFroeachs.Count; i++) {
            var dur = clonedListFroeachs[i];
            // Slow adds to the remaining count, so a GameTicks duration at 2 that is slowed by 3
            // needs 5 more ticks.
            dur.Slow(times);
        }
    }

    /// <summary>
    /// Shared base for the listed durations, giving them IsExpired and a one-shot expiration event.
    /// </summary>
    abstract class BaseDuration : ICountableDuration {
        public bool IsExpired {
            get;
            set;
        }
        
        CEventSlot _onExpiration = new CEventSlot();
        public IEventRegister OnExpiration
        {
            get {
                return _onExpiration;
            }
        }
        
        protected void Expire() {
            // The IsExpired check makes expiration fire its listeners at most once, even if
            // ForceExpiration follows a natural countdown to zero.
            if(!IsExpired) {
                IsExpired = true;
                _onExpiration.Trigger();
            }
        }

        public void ForceExpiration () {
            Expire();            
        }

        public abstract int Count { get; }

        public virtual void OnTurnPass(bool hasPlayerMove) {}

        public abstract void Slow(int times);

        public virtual string SuccinctTextCode { get { return "<BD"; } }
    }

    /// <summary>
    /// Never expires: IsExpired is always false, ForceExpiration does nothing and its expiration
    /// event is never triggered, while Start only records that it started.
    /// </summary>
    public class ForeverDuration: IStartableDuration {

        bool _started = false;

        CEventSlot _never = new CEventSlot();

        public void ForceExpiration () {
        }

        public IEventRegister OnExpiration
        {
            get { return _never; }
        }

        public bool IsExpired { get { return false; } }

        public string SuccinctTextCode { get { return "/FOREVER_DURATION"; } }

        public void Start () {
            _started = true;
        }

        public bool IsStarted { get { return _started; } }

    }

    public static IStartableDuration Forever 
    {
        get {
            // Each read builds a new instance, so separate reads never share the started flag.
            return new ForeverDuration();
        }
    }
    
    class GameTicksInstance : BaseDuration
    {
        int _count = 0;
        
        public GameTicksInstance(int moves) {
            _count = moves;
        }
        
        public override int Count
        {
            get
            {
                return _count;
            }
        }
        
        public override void OnTurnPass (bool hasPlayerMove) {
            
            // Counts every tick whether or not a player moved. Created with 3, it expires on the
            // third tick (2, 1, 0), and a start of 0 or less expires on the first tick.
            _count--;
            if (_count <= 0) {
                Expire();
            }
        }

        public override void Slow(int times) {
            _count+= times;
       }

       public override string ToString()
        {
            return string.Format ("[Moves{0}]", _count);
        }

        /// <summary>
        /// Shows "&lt;N" with the remaining count, or an empty string once expired.
        /// </summary>
        public override string SuccinctTextCode { get { return IsExpired ? string.Empty : string.Format ("<{0}", _count); } }
    }   

    public ICountableDuration GameTicks(int ticks) {
        var instance = new GameTicksInstance(ticks);
        // Adding the instance to the list is what lets OnPosTick count it down and the
        // time-machine methods reach it.
        m_validDurations.Add(instance);
        return instance;
    }

    class PlayerMovesInstance : BaseDuration
    {
        int _count = 0;

        public PlayerMovesInstance(int moves) {
            _count = moves;
        }

        public override int Count
        {
            get
            {
                return _count;
            }
        }

        public override void OnTurnPass (bool hasPlayerMove) {

            // Ticks without player moves leave the count alone, so PlayerMoves(2) needs two ticks
            // that report player moves.
            if(hasPlayerMove) {
                _count--;
                if (_count <= 0) {
                    Expire();
                }
            }
        }

        public override void Slow(int times) {
            _count+= times;
       }

       public override string ToString()
        {
            return string.Format ("[Moves{0}]", _count);
        }

        public override string SuccinctTextCode { get { return IsExpired ? string.Empty : string.Format ("<{0}", _count); } }
    }

    public ICountableDuration PlayerMoves(int moves) {
        var instance = new PlayerMovesInstance(moves);
        m_validDurations.Add(instance);
        return instance;
    }

   /// <summary>
   /// Counts down on the given viking's attacks instead of ticks. It is never listed, so only
   /// Start, attacks and ForceExpiration affect it.
   /// </summary>
   public class AttackCountInstance : IStartableDuration {
        public void OnAttack() {
            // Attacks before Start are ignored; after Start, a count of 2 expires on the second
            // attack.
            if(!IsStarted) return;
            _attacks--;
            if(_attacks <= 0) {
                Expire();
            }
        }

        int _attacks = 0;
        
        CEventSlot _onExpiration = new CEventSlot();
        public IEventRegister OnExpiration
        {
            get {
                return _onExpiration;
            }
        }
        
        protected void Expire() {
            if(!IsExpired) {
                IsExpired = true;
                _onExpiration.Trigger();
            }
        }

        public void ForceExpiration () {
            Expire();
        }

        public AttackCountInstance(int attacks, LogicVikingPiece viking) {
            _attacks = attacks;
            // The conditional listener forwards attacks only while this duration has not expired.
            viking.Events.OnAttack.Register (new ConditionalEventListener (OnAttack, () => !IsExpired));            
        }

        public int Count
        {
            get
            {
                return _attacks;
            }
        }

        public bool IsExpired { get; set; }

        public bool IsStarted { get; set; }

        public override string ToString()
        {
            return string.Format ("[VikingAttacks:{0}]", _attacks);
        }

        public void Start () {
            IsStarted = true;
        }

        public string SuccinctTextCode { get { return IsExpired ? string.Empty : string.Format ("<{0}", _attacks); } }
    }

    void CheckValidsConsitency() {
        // Walking backwards lets RemoveAt drop entries without skipping the entry that slides into
        // the freed index.
        for (int i = m_validDurations.Count - 1; i >= 0 ; i--) {
            var validDuration = m_validDurations[i];
            if(validDuration.IsExpired) {
                m_validDurations.RemoveAt(i);
            }            
        }
    }

    void OnPosTick(ITickStats stats) {
        // Count is read on every pass, so a duration added during this loop also gets this tick.
        // Expired ones are pruned only after every listed duration has been advanced.
        for (int i = 0; i < m_validDurations.Count; i++) {
            var validDuration = m_validDurations[i];
            validDuration.OnTurnPass(stats.HasPlayerMoves);
        }
        CheckValidsConsitency();
    }

}
