/*
 * Defines per-level modifier settings (anomaly, blue backpack, fog, fury, vigor) as
 * Unity-serialized data and runs the matching per-run logic. Modifiers.Start stores the level and
 * starts each active logic class. Each logic class keeps static state for one run, calls End first
 * so a previous run's handler is dropped, and registers a Tick on the run's OnMovementExecuted
 * event. Anomaly ticks count down to placing a damaging anomaly on the board, blue backpack ticks
 * count down to dropping an item into five shared slots, and fog is laid out after the build stage
 * and lifted cell by cell as vikings approach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Inactive by default; the intervals count executed movements between anomalies, with defaults of
/// 2 to 5 and 1 damage.
/// </summary>
[Serializable]
public class AnomalyModifier : IAnomalyModifier, IModifier
{
  [SerializeField] private bool _isActive;
  [SerializeField] private int _minInterval = 2;
  [SerializeField] private int _maxInterval = 5;
  [SerializeField] private int _damage = 1;

  #region IAnomalyModifier implementation

  public bool IsActive { get { return _isActive; } }

  public int MinimalInterval { get { return _minInterval; } }

  public int MaximumInterval { get { return _maxInterval; } }

  public int Damage { get { return _damage; } }

  #endregion

  public override string ToString()
  {
    if (!IsActive)
      return string.Format("[None]");
    else
      return string.Format("[Damage:{0}=>[{1},{2}]]", Damage, MinimalInterval, MaximumInterval);
  }
}

public class AnomalyLogic
{
  /// <summary>
  /// Movements left before the next anomaly; written through Counter so listeners hear each change.
  /// </summary>
  private static int _counter;
  private static IRun _currentRun;
  private static IAnomalyModifier _balance;

  private static CEventSlot<int> _onCountChange = new CEventSlot<int>();
  private static CEventSlot<bool> _onActivityChange = new CEventSlot<bool>();

  public static IEventRegister<bool> OnActivityChange { get { return _onActivityChange; } }

  public static IEventRegister<int> OnCountChange { get { return _onCountChange; } }

  /// <summary>
  /// Without a running balance a fresh inactive default is returned, so callers never get null.
  /// </summary>
  public static IAnomalyModifier Anomaly { get { return _balance ?? new AnomalyModifier(); } }

  public static int Counter
  {
    get{ return _counter; }
    private set
    {
      // Only real changes fire OnCountChange, so assigning the same value is silent.
      if (_counter != value)
      {
        _counter = value;
        _onCountChange.Trigger(_counter);
      }
    }
  }

  /// <summary>
  /// Order matters: End first drops any earlier run's Tick, and the balance must be set before
  /// Reset, which reads its interval bounds.
  /// </summary>
  public static void Start (IRun run, IAnomalyModifier balance)
  {
    End ();

    run.GameEventsRelay.OnMovementExecuted.Register(Tick);
    _currentRun = run;
    _onActivityChange.Trigger(true);
    _balance = balance;
    Reset();
  }

  public static void End ()
  {
    // With no run active this does nothing, so repeated calls fire OnActivityChange(false) only
    // once.
    if (_currentRun != null)
    {
      _currentRun.GameEventsRelay.OnMovementExecuted.Unregister(Tick);
      _currentRun = null;
      _onActivityChange.Trigger(false);
      _balance = null;
    }
  }

  private static void Reset()
  {
    // Draws the countdown from K10Random.Interval over the balance's interval bounds; it needs
    // _balance set, which Start does before calling it.
    Counter = K10Random.Interval(_balance.MinimalInterval, _balance.MaximumInterval);
  }

  /// <summary>
  /// Runs once per executed movement; when the countdown reaches zero it drops an anomaly on a
  /// random cell, lasting two player moves, and draws a new countdown. A counter of 1 therefore
  /// fires on the very next movement.
  /// </summary>
  private static void Tick()
  {
    // Logic Reset
    Counter--;
    if (_counter <= 0)
    {
      ILogicBoard board = _currentRun.Board;
      PiecePosition pos = new PiecePosition(K10Random.Less(board.Columns-1), K10Random.Less(board.Rows));
      // Damage comes from Anomaly, which falls back to default values if the balance is null.
      board.Status.AddAnomaly(pos, Anomaly.Damage, board.Duration.PlayerMoves(2));
      Reset();
    }
  }
}

[Serializable]
public class BlueBackpackModifier : IBlueBackpackModifier, IModifier
{
  [SerializeField] private bool _isActive;
  [SerializeField] private BlueBackpackBalance _balance;

  public BlueBackpackModifier() {}
  public BlueBackpackModifier(bool _isActive, BlueBackpackBalance _balance) {
    this._isActive = _isActive;
    this._balance = _balance;
  }

  #region IBlueBackpackModifier implementation

  public bool IsActive { get { return _isActive; } }

  /// <summary>
  /// Falls back to BlueBackpackBalance.Default when no balance was serialized or passed in.
  /// </summary>
  public IBlueBackpackBalance Balance { get { return _balance ?? BlueBackpackBalance.Default; } }

  #endregion

  public override string ToString()
  {
    if (!IsActive)
      return string.Format("[None]");
    else
      return string.Format("[{0}]", Balance);
  }
}

/// <summary>
/// Static per-run store of five item slots filled over time: every Moviments executed movements, an
/// item drawn from the balance lands in the first free open slot. Items leave through Steal or
/// UseItem, and every slot change fires OnSlotChange with the slot index and its new item.
/// </summary>
public static class BlueBackpackLogic
{
  private static int _counter;
  private static IRun _currentRun;

  private static CEventSlot<IItem> _onItemGain = new CEventSlot<IItem>();
  private static CEventSlot<int> _onCountChange = new CEventSlot<int>();
  private static CEventSlot<bool> _onActivityChange = new CEventSlot<bool>();
  private static CEventSlot<int, IItem> _onSlotChange = new CEventSlot<int, IItem>();

  /// <summary>
  /// The default is restored at End, so reads between runs see the default balance.
  /// </summary>
  private static IBlueBackpackBalance _balance = BlueBackpackBalance.Default;

  /// <summary>
  /// Five slots, each starting with ItemFactory.Empty; Start and End replace the whole array
  /// instead of clearing items one by one.
  /// </summary>
  private static ItemSlot[] _slots = new ItemSlot[] { new ItemSlot(), new ItemSlot(), new ItemSlot(), new ItemSlot(), new ItemSlot() };

  public static int Counter
  {
    get{ return _counter; }
    private set
    {
      if (_counter != value)
      {
        _counter = value;
        _onCountChange.Trigger(_counter);
      }
    }
  }
  public static IEventRegister<IItem> OnItemGain { get { return _onItemGain; } }

  public static IEventRegister<int> OnCountChange { get { return _onCountChange; } }

  public static IEventRegister<bool> OnActivityChange { get { return _onActivityChange; } }

  public static IEventRegister<int, IItem> OnSlotChange { get { return _onSlotChange; } }

  /// <summary>
  /// Activity is tied to having a run, not to the modifier's IsActive flag.
  /// </summary>
  public static bool IsActive { get { return _currentRun != null; } }

  public static void Start (IRun run, IBlueBackpackBalance balance)
  {
    End ();

    run.GameEventsRelay.OnMovementExecuted.Register(Tick);
    _currentRun = run;
    _onActivityChange.Trigger(true);
    _balance = balance;

    // Fresh slots are announced one by one so listeners drop items left over from a previous run.
    _slots = new ItemSlot[] { new ItemSlot(), new ItemSlot(), new ItemSlot(), new ItemSlot(), new ItemSlot() };
    for (int i = 0; i < _slots.Length; i++)
      _onSlotChange.Trigger(i, _slots[i].Item);
    Reset ();
  }

  public static void End ()
  {
    if (_currentRun != null)
    {
      _currentRun.GameEventsRelay.OnMovementExecuted.Unregister(Tick);
      _currentRun = null;
      _onActivityChange.Trigger(false);

      _balance = BlueBackpackBalance.Default;
      _slots = new ItemSlot[] { new ItemSlot(), new ItemSlot(), new ItemSlot(), new ItemSlot(), new ItemSlot() };
      for (int i = 0; i < _slots.Length; i++)
        _onSlotChange.Trigger(i, _slots[i].Item);
    }
  }

  private static void Reset()
  {
    // The countdown length is the balance's Moviments value; e.g. 4 gives an item on the fourth
    // movement after the reset (3, 2, 1, 0).
    Counter = _balance.Moviments;
  }
  
  private static void Tick()
  {
    // Logic Reset
    Counter--;
    if (_counter <= 0)
    {  
      // When the backpack is full the draw is skipped but the countdown still restarts, so no item
      // is queued for later.
      if (!IsFull)
      {
        IItem item = _balance.Random;
        GiveItem(item);
        // OnItemGain fires after placement whenever IsFull was false.
        _onItemGain.Trigger(item);
      }

      Reset ();
    }
  }

  /// <summary>
  /// Scans only the first OpenSlots slots and fills the lowest empty one; e.g. 2 locks leave slots
  /// 0 to 2 usable. Returns false when none of those is empty.
  /// </summary>
  private static bool GiveItem(IItem item)
  {
    for (int i = 0; i < OpenSlots; i++)
    {
      if (_slots[i].Item.IsEmpty)
      {
        _slots[i].Item = item;
        _onSlotChange.Trigger(i, item);
        return true;
      }
    }

    return false;
  }

  public static int OpenSlots
  {
    get
    {
      // Locks close the highest-indexed slots, since GiveItem only scans from 0 up to this count;
      // e.g. 5 slots minus 1 lock gives 4 open.
      return _slots.Length - Backpack.Locks;
    }
  }

  public static int Count
  {
    get
    {
      return _slots.Count(slot => !slot.Item.IsEmpty);
    }
  }
  /// <summary>
  /// Count spans all five slots while OpenSlots excludes locked ones, so full means every open slot
  /// holds an item as long as the locked slots stay empty.
  /// </summary>
  public static bool IsFull { get { return Count == OpenSlots; } }

  public static bool IsEmpty {
    get {
      for (int i = 0; i < _slots.Length; i++)
      {
        ItemSlot slot = _slots[i];
        if (!slot.Item.IsEmpty)
          return false;
      }
      return true;
    }
  }

  /// <summary>
  /// Picks uniformly among the non-empty slots across all five, locked ones included, and empties
  /// it; returns false when nothing is held.
  /// </summary>
  public static bool Steal()
  {
    // choose an Item not empty to steal
    // delete if not empty and return true
    List<int> choices = new List<int>();
    for (int i = 0; i < _slots.Length; i++)
    {
      if (!_slots[i].Item.IsEmpty)
        choices.Add(i);
     }

    if (choices.Count == 0)
      return false;

    // choose one
    int id = UnityEngine.Random.Range(0, choices.Count);
    // delete
    return DeleteItem(choices[id]);
  }

  /// <summary>
  /// Out-of-range or null slots read as ItemFactory.Empty; the caster adapter relies on this for
  /// its lookups.
  /// </summary>
  public static IItem GetItem(int slot)
  {
    if (slot >= 0 && slot < _slots.Length && _slots[slot] != null)
      return _slots[slot].Item;

    return ItemFactory.Empty;
  }

  /// <summary>
  /// Compares against ItemFactory.Empty by reference, so only that shared empty instance counts as
  /// already empty; otherwise the slot is emptied and announced.
  /// </summary>
  private static bool DeleteItem(int id)
  {
    IItem empty = ItemFactory.Empty;
    if (_slots[id].Item == empty)
      return false;

    _slots[id].Item = empty;
    _onSlotChange.Trigger(id, empty);
    return true;
  }

  /// <summary>
  /// The adapter keeps the slot index, not the item, so each query sees whatever the slot holds at
  /// that moment.
  /// </summary>
  public static ICaster GetItemCaster(int slot, ILogicBoard board)
  {
    return new BlueBackpackItemCasterAdapter(slot, board);
  }

  /// <summary>
  /// Lets a backpack slot act as an ICaster for the board: valid targets and the name come from the
  /// slot's current item, it has no board position, and Use spends the item.
  /// </summary>
  public class BlueBackpackItemCasterAdapter : ICaster
  {
    private ILogicBoard m_board;

    public BlueBackpackItemCasterAdapter (int pos, ILogicBoard board)
    {
      m_board = board;
      ItemPosition = pos;
    }

    int ItemPosition { get; set; }

    public List<PiecePosition> ValidPositions
    {
      get{ return BlueBackpackLogic.GetItem(ItemPosition).ValidPositions(m_board); }
    }

    public List<PiecePosition> SecondValidPositions
    {
      get{ return BlueBackpackLogic.GetItem(ItemPosition).SecondValidPositions(m_board); }
    }

    /// <summary>
    /// Null position because this caster is not a piece on the board.
    /// </summary>
    public PiecePosition Position
    {
      get { return PiecePosition.Null; }
    }

    public void RemoveFocus()
    {
    }

    public string SkillName {
      get { return BlueBackpackLogic.GetItem(ItemPosition).ToString(); }
    }

    /// <summary>
    /// Returns UseItem's result; the slot empties only on success.
    /// </summary>
    public bool Use(params PiecePosition[] positions)
    {
      Debug.Log("Use item " + ItemPosition + " " + BlueBackpackLogic.GetItem(ItemPosition) + " " + string.Join(",", positions.Select(pos => pos.ToString()).ToArray()));
      return UseItem(ItemPosition, m_board, positions);
    }
  }

  /// <summary>
  /// Mutable holder so the slot array can swap items in place; the parameterless form starts with
  /// ItemFactory.Empty so IsEmpty checks always have an item to call.
  /// </summary>
  public class ItemSlot
  {
    public ItemSlot ()
    {
      Item = ItemFactory.Empty;
    }

    public ItemSlot (IItem item)
    {
      Item = item;
    }

    public IItem Item { get; set; }
  }

  /// <summary>
  /// On success, loads a clip from the Resources path Audio/SFX/Items/ plus the item's name and
  /// plays it through AudioManager.PlayOnce if it exists, then empties the slot. A failed Use
  /// leaves the item in place.
  /// </summary>
  public static bool UseItem (int slot, ILogicBoard board, PiecePosition[] positions)
  {
    IItem item = _slots[slot].Item;
    if (item.Use (board, positions))
    {
      AudioClip clip = (AudioClip)Resources.Load ("Audio/SFX/Items/" + item.ToString ());
      if (clip != null)
        Guaranteed<AudioManager>.Instance.PlayOnce (clip, 0.15f, null, 0f);

      DeleteItem (slot);
      return true;
    }

    return false;
  }
}

/// <summary>
/// Fog settings: the number of fog groups and the total of fogged cells are each drawn between
/// their min and max. ViewDistance is fixed at VIEW_DISTANCE, the Manhattan radius around a viking
/// that fog cannot occupy.
/// </summary>
[Serializable]
public class FogModifier : IFogModifier, IModifier
{
  public const int VIEW_DISTANCE = 3;

  [SerializeField] private bool _isActive;

  [SerializeField] private int _minGroups = 1;
  [SerializeField] private int _maxGroups = 3;
  [SerializeField] private int _minCount = 5;
  [SerializeField] private int _maxCount = 9;

  #region IFogModifier implementation

  public bool IsActive { get { return _isActive; } }

  public int MinimalGroups { get { return _minGroups; } }

  public int MaximumGroups { get { return _maxGroups; } }

  public int MinimalCount { get { return _minCount; } }

  public int MaximumCount { get { return _maxCount; } }

  public int ViewDistance { get { return VIEW_DISTANCE; } }

  #endregion

  /// <summary>
  /// Shows only the cell count range, not the group range.
  /// </summary>
  public override string ToString()
  {
    if (!IsActive)
      return string.Format("[None]");
    else
      return string.Format("[{0},{1}]", _minCount, _maxCount);
  }
}

/// <summary>
/// Keeps a static grid of hidden cells for the current run: Reset lays fog after each build stage,
/// Tick lifts it near vikings after each movement, and Has answers queries, reporting no fog
/// outside the grid.
/// </summary>
public class FogLogic
{
  private static int _counter;
  private static IRun _currentRun;
  private static IFogModifier _balance;

  /// <summary>
  /// Indexed [x, y]; true marks a fogged cell.
  /// </summary>
  private static bool[,] _fog = new bool[Board.BOARD_SIZE_X, Board.BOARD_SIZE_Y];

  private static CEventSlot<int> _onCountChange = new CEventSlot<int>();
  private static CEventSlot<bool> _onActivityChange = new CEventSlot<bool>();

  public static IEventRegister<bool> OnActivityChange { get { return _onActivityChange; } }

  public static IEventRegister<int> OnCountChange { get { return _onCountChange; } }

  public static IFogModifier Fog { get { return _balance ?? new FogModifier(); } }

  public static bool Has(PiecePosition pos)
  {
    return Has(pos.X, pos.Y);
  }

  public static bool Has(int x, int y)
  {
    if (x < 0 || x >= Board.BOARD_SIZE_X || y < 0 || y >= Board.BOARD_SIZE_Y)
      return false;
    return _fog[x, y];
  }

  /// <summary>
  /// No fog is placed here; the grid fills only when AfterBuildStage fires Reset.
  /// </summary>
  public static void Start (IRun run, IFogModifier balance)
  {
    End ();

    _currentRun = run;
    _onActivityChange.Trigger(true);
    _balance = balance;
    _currentRun.GameEventsRelay.OnMovementExecuted.Register(Tick);
    _currentRun.Events.AfterBuildStage.Register(Reset);
  }

  public static void End ()
  {
    if (_currentRun != null)
    {
      _currentRun.Events.AfterBuildStage.Unregister(Reset);
      _currentRun.GameEventsRelay.OnMovementExecuted.Unregister(Tick);
      _currentRun = null;
      _onActivityChange.Trigger(false);
      _balance = null;
    }

    // Clearing runs even with no run, so the grid is empty after every End.
    ClearFog();
  }

  private static void ClearFog()
  {
    for (int i = 0; i < _fog.GetLength(0); i++)
    {
      for (int j = 0; j < _fog.GetLength(1); j++)
      {
        _fog[i, j] = false;
      }
    }
  }

  /// <summary>
  /// A cell may hide only if x lies in 0 to BOARD_LIMIT_X-1, y is on the board, and no viking is
  /// within ViewDistance in Manhattan distance; with no board every in-range cell qualifies.
  /// </summary>
  private static bool CanHide(int px, int py)
  {
    int distance = _balance.ViewDistance;
    ILogicBoard board = _currentRun.Board;
    if (px < 0 || px >= Board.BOARD_LIMIT_X || py < 0 || py >= Board.BOARD_SIZE_Y)
      return false;

    if (board == null)
      return true;

    // Scans a diamond: for each column offset dx, rows within distance minus dx. With distance 3
    // and dx 1 the rows run from py-2 to py+2, clamped to the board.
    int maxX = Mathf.Min(px + distance, Board.BOARD_LIMIT_X), minX = Mathf.Max(px - distance, 0);
    for (int x = minX; x <= maxX; x++)
    {
      int dx = Mathf.Abs(x - px);
      int maxDy = distance - dx;
      int maxY = Mathf.Min(py + maxDy, (int)Board.BOARD_SIZE_Y - 1), minY = Mathf.Max(py - maxDy, 0);
      for (int y = minY; y <= maxY; y++)
      {
        PiecePosition pos = new PiecePosition(x, y);
        IPiece piece = board.GetPiece(pos);
        if (piece != null && piece.IsViking)
          return false;
      }
    }
    return true;
  }

  private static void Reset()
  {
    ClearFog();

    List<PiecePosition> _positions = new List<PiecePosition>();
    // Candidate pool: hideable cells from column ViewDistance+1 (4 by default) up to
    // BOARD_LIMIT_X-1, so the leftmost columns never start fogged.
    for (int col = _balance.ViewDistance + 1; col < Board.BOARD_LIMIT_X; col++)
    {
      for (int line = 0; line < Board.BOARD_SIZE_Y; line++)
      {
        if (CanHide(col, line))
          _positions.Add(new PiecePosition(col, line));
      }
    }

    // Both draws are clamped so the seeds never outnumber the cells and the cells never outnumber
    // the pool; e.g. a count roll of 7 with 4 hideable cells gives a total of 4, and a group roll
    // of 3 stays 3.
    int total = Mathf.Min(K10Random.Interval(_balance.MinimalCount, _balance.MaximumCount), _positions.Count);
    int groups = Mathf.Min(K10Random.Interval(_balance.MinimalGroups, _balance.MaximumGroups), total);

    List<PiecePosition> positions = new List<PiecePosition>();
    List<List<PiecePosition>> candidates = new List<List<PiecePosition>>();

    // Seeds one cell per group. Since groups never exceed the pool size and each seed leaves the
    // pool, the pool is never empty here. Each seed is struck from earlier groups' lists, and its
    // neighbours still in the pool become that group's candidates.
    for (int i = 0; i < groups; i++)
    {
      int index = K10Random.Less(_positions.Count);
      PiecePosition pos = _positions[index];
      _fog[pos.X, pos.Y] = true;
      positions.Add(pos);
      _positions.RemoveAt(index);
      for (int j = 0; j < candidates.Count; j++)
        candidates[j].Remove(pos);
      // One list is added per seed, so candidates[i] is the list just created.
      candidates.Add(new List<PiecePosition>());
      if (pos.X - 1 >= 0 && _positions.Contains(new PiecePosition(pos.X-1, pos.Y)))
        candidates[i].Add(new PiecePosition(pos.X-1, pos.Y));
      if (pos.Y - 1 >= 0 && _positions.Contains(new PiecePosition(pos.X, pos.Y-1)))
        candidates[i].Add(new PiecePosition(pos.X, pos.Y-1));
      if (pos.X + 1 < Board.BOARD_SIZE_X && _positions.Contains(new PiecePosition(pos.X+1, pos.Y)))
        candidates[i].Add(new PiecePosition(pos.X+1, pos.Y));
      if (pos.Y + 1 < Board.BOARD_SIZE_Y && _positions.Contains(new PiecePosition(pos.X, pos.Y+1)))
        candidates[i].Add(new PiecePosition(pos.X, pos.Y+1));
    }

    // Grows the groups until total cells are fogged: a random group with candidates expands by one
    // random candidate, which leaves the pool and every candidate list, and its own free
    // neighbours join that group. It stops early if no group can grow, leaving fewer than total
    // cells fogged.
    for (int i = groups; i < total; i++)
    {
      // filter available groups
      List<int> validGroups = new List<int>();
      for (int j = 0; j < candidates.Count; j++)
      {
        if (candidates[j].Count > 0)
          validGroups.Add(j);
      }
      // if no valid group, complete the count as much as applicable
      if (validGroups.Count == 0)
        break;

      // choose a valid group
      int groupIndex = validGroups[K10Random.Less(validGroups.Count)];
      // choose a position at that group
      int index = K10Random.Less(candidates[groupIndex].Count);
      PiecePosition pos = candidates[groupIndex][index];
      // adds at the fog matrix
      _fog[pos.X, pos.Y] = true;
      // remove the position from the possiblewhere it was chosen from
      candidates[groupIndex].RemoveAt(index);
      _positions.Remove (pos);
      // remove the pos from other candidates lists, since it's no longer valid
      for (int j = 0; j < candidates.Count; j++)
        candidates[j].Remove(pos);

      // insert more possible candidates for this group
      PiecePosition possiblePos;
      possiblePos = new PiecePosition(pos.X-1, pos.Y);
      if (pos.X - 1 >= 0 && _positions.Contains(possiblePos))
        candidates[groupIndex].Add(possiblePos);

      possiblePos = new PiecePosition(pos.X, pos.Y-1);
      if (pos.Y - 1 >= 0 && _positions.Contains(possiblePos))
        candidates[groupIndex].Add(possiblePos);

      possiblePos = new PiecePosition(pos.X+1, pos.Y);
      if (pos.X + 1 < Board.BOARD_SIZE_X && _positions.Contains(possiblePos))
        candidates[groupIndex].Add(possiblePos);

      possiblePos = new PiecePosition(pos.X, pos.Y+1);
      if (pos.Y + 1 < Board.BOARD_SIZE_Y && _positions.Contains(possiblePos))
        candidates[groupIndex].Add(possiblePos);
    }

    // Logs the grid with the top row first, X for fog and _ for a clear cell.
    string map = string.Format("Fog logic count:{0}({1},{2}) groups:{3}({4},{5})\n", total, _balance.MinimalCount, _balance.MaximumCount, groups, _balance.MinimalGroups, _balance.MaximumGroups);
    for (int j = (int)Board.BOARD_SIZE_Y - 1; j >= 0; j--)
    {
      for (int i = 0; i < Board.BOARD_SIZE_X; i++)
        map += _fog[i, j] ? 'X' : '_';
      map += '\n';
    }
    Debug.LogWarning(map);
  }

  /// <summary>
  /// Only lifts fog: each fogged cell is rechecked and cleared once a viking comes within range; no
  /// new fog appears until the next Reset.
  /// </summary>
  private static void Tick()
  {
    for (int i = 0; i < _fog.GetLength(0); i++)
    {
      for (int j = 0; j < _fog.GetLength(1); j++)
      {
        if (_fog[i, j])
          _fog[i, j] = CanHide(i, j);
      }
    }
  }
}

/// <summary>
/// Serialized bundle of one level's modifiers; Has is true when any sub-modifier is active or Fury
/// or Vigor is positive, and ToString lists only those parts.
/// </summary>
[Serializable]
public class ModifiersDefinition : IModifiersDefinition
{
  [SerializeField] private int _fury, _vigor;
  [SerializeField] private BlueBackpackModifier _blueBackpack = new BlueBackpackModifier();
  [SerializeField] private AnomalyModifier _anomaly = new AnomalyModifier();
  [SerializeField] private FogModifier _fog = new FogModifier();

  #region IModifiersDefinition implementation

  public ModifiersDefinition ()
  {
  }

  public ModifiersDefinition (int fury, int vigor, BlueBackpackModifier blueBackpack, AnomalyModifier anomaly, FogModifier fog)
  {
    _fury = fury;
    _vigor = vigor;
    _blueBackpack = blueBackpack;
    _anomaly = anomaly;
    _fog = fog;
  }

  public int Fury { get { return _fury; } }

  public int Vigor { get { return _vigor; } }

  public IBlueBackpackModifier BlueBackpack { get { return _blueBackpack; } }

  public IAnomalyModifier Anomaly { get { return _anomaly; } }

  public IFogModifier Fog { get { return _fog; } }

  public bool Has { get { return BlueBackpack.IsActive || Anomaly.IsActive || Fog.IsActive || Fury > 0 || Vigor > 0; } }

  #endregion

  public override string ToString()
  {
    if (!Has)
      return "[None]";
    
    string s = string.Empty;
    if (_fury > 0)
      s += "Fury" + _fury + " ";
    if (_vigor > 0)
      s += "Vigor" + _vigor + " ";
    if (BlueBackpack.IsActive)
      s += "BlueBackpack:" + BlueBackpack + " ";
    if (Anomaly.IsActive)
      s += "Anomaly:" + Anomaly + " ";
    if (Fog.IsActive)
      s += "Fog:" + Fog + " ";

    return string.Format("[{0}]", s);
  }
}


/// <summary>
/// Static entry point for the level's modifiers during a run; each getter reads the stored level or
/// returns an inactive default when none is set.
/// </summary>
public static class Modifiers
{
  private static IRun _currentRun;
  private static ILevel _level;

  public static IBlueBackpackModifier BlueBackpack { get { return _level != null ? _level.Modifiers.BlueBackpack : new BlueBackpackModifier(); } }
  public static int Fury { get { return _level != null ? _level.Modifiers.Fury : 0; } }
  public static int Vigor { get { return _level != null ? _level.Modifiers.Vigor : 0; } }

  public static bool Has { get { return _level != null ? _level.Modifiers.Has : false; } }
  public static IAnomalyModifier Anomaly { get { return _level != null ? _level.Modifiers.Anomaly : new AnomalyModifier(); } }
  public static IFogModifier Fog { get { return _level != null ? _level.Modifiers.Fog : new FogModifier(); } }

  /// <summary>
  /// The previous run is ended first, and the level must be stored before the checks below, since
  /// each IsActive reads it.
  /// </summary>
  public static void Start(IRun run, ILevel level)
  {
    End (_currentRun);

    _currentRun = run;
    _level = level;
    if (BlueBackpack.IsActive)
      BlueBackpackLogic.Start(run, BlueBackpack.Balance);
    if (Anomaly.IsActive)
      AnomalyLogic.Start(run, Anomaly);
    if (Fog.IsActive)
      FogLogic.Start(run, Fog);
  }

  /// <summary>
  /// Chooses which logic classes to stop from the level stored by Start, which stays set
  /// afterwards, so the getters keep reporting it. With no current run this does nothing.
  /// </summary>
  public static void End(IRun run)
  {
    if (_currentRun != null)
    {
      _currentRun = null;
      if (BlueBackpack.IsActive)
        BlueBackpackLogic.End();
      if (Anomaly.IsActive)
        AnomalyLogic.End();
      if (Fog.IsActive)
        FogLogic.End();
    }
  }

}
