/*
 * Keeps a grid of squares holding game pieces and drives every change to it through SetPiece,
 * DestroyPiece and SwapPieces. The constructor wires a command factory, a movement manager, a game
 * stack and a slot-status factory to one board, then fills the grid. The last column is an exit
 * lane of empty pieces, and the other squares get shuffled normal pieces plus an optional boss.
 * Each placement updates the piece counts, raises the square's entered handlers (drop pickup, exit
 * handling, slot statuses) and reports to a static broadcaster that every board shares. Commands
 * made by the nested factory change the board only when the game stack activates them. Chain
 * increments made during a tick are folded into ChainCount after the tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CLogicBoard : IEnumerable<IPiece>, ILogicBoard
{
	/// <summary>
	/// Column count of every board, counting the exit column; the row count comes from the level
	/// part's lane count instead.
	/// </summary>
	public const int K_DEFAULT_WIDTH = 10;
	public const int K_DEFAULT_HEIGHT = 5;

	/// <summary>
	/// Position given to the shared sentinel piece that GetPiece returns for coordinates off the
	/// grid.
	/// </summary>
	public static PiecePosition K_OUT_OF_BOARD_POSITION = new PiecePosition(-1, -1);

	private BoardCommandFactory _commandFactory;
	private LogicBoardStats m_stats = new LogicBoardStats();
	/// <summary>
	/// Static, so every CLogicBoard instance reports to this one broadcaster, and a listener on
	/// EventBroadcaster hears pieces set or destroyed on any board.
	/// </summary>
	private static BoardEventsBroadcaster m_broadcaster = new BoardEventsBroadcaster();
	private LogicBoardEvents _events = new LogicBoardEvents();
	/// <summary>
	/// Each piece displaced by SetPiece is added once; this class only appends, and BrokenPieces
	/// hands out this same list.
	/// </summary>
	private List<IPiece> m_brokenPieces = new List<IPiece>();
	private List<SlotStatusInstance> m_status = new List<SlotStatusInstance>();

	/// <summary>
	/// Chain increments made during the current tick; ResolveChainVote folds them into ChainCount
	/// and resets this to zero.
	/// </summary>
	private int m_chainCountCurrent;

	/// <summary>
	/// Indexed [x, y]: the first dimension is columns and the second is rows (lanes).
	/// </summary>
	protected CBoardSquare[,] Slot { get; set; }

	private ILevel _level;

	/// <summary>
	/// One sentinel piece shared by all out-of-range lookups, so callers can read its properties
	/// without checking bounds first.
	/// </summary>
	private IPiece _outOfBoard;

	private CLogicBoard(ILevel level) : this(level, null) { }

	/// <summary>
	/// The order matters: the command factory must exist before the movement manager takes its walk
	/// and swap delegates, and the game stack must exist before the duration factory and tick
	/// handlers attach to it.
	/// </summary>
	private CLogicBoard(ILevel level, Action<CLogicBoard> register)
	{
		_commandFactory = new BoardCommandFactory(this);
		m_movementAgent = new MovimentManager(this, _commandFactory.CreateWalkCommand, _commandFactory.CreateSwapCommand);
		GameStack = new CLogicGameStack(m_movementAgent);
		Duration = new DurationFactory(GameStack);
		// For example, a stage part with 4 lanes gives a 10 by 4 grid: columns 0 to 8 are playable
		// and column 9 is the exit.
		Slot = new CBoardSquare[K_DEFAULT_WIDTH, level.GetPart(level.Stage).Lanes];
		SlotStatusFactory factory = new SlotStatusFactory(this);
		// Slot statuses get their BeforeTick call ahead of each game-stack tick.
		GameStack.Events.BeforeTick.Register(factory.BeforeTick);
		Status = factory;

		if (register != null)
		{
			// At this point every square is still null and Level is unset, so the callback can
			// subscribe to Events, such as BeforeBuildStage, but reading pieces would fail.
			register(this);
		}

		// Registered after the callback, so chain resolution runs after any OnPosTick handler the
		// callback added.
		GameStack.Events.OnPosTick.Register(ResolveChainVote);

		// The Level setter also builds the out-of-board sentinel, before any square exists.
		Level = level;
		CreateFromFactory(Level);
	}

	/// <summary>
	/// The non-generic enumerator walks the raw array and so yields CBoardSquare objects, not
	/// pieces as the generic GetEnumerator does.
	/// </summary>
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return Slot.GetEnumerator();
	}

	public ICommandFactory CommandFactory
	{
		get { return _commandFactory; }
	}

	public ILogicBoardStats Stats { get { return m_stats; } }

	public ILogicBoardEvents Events { get { return _events; } }

	public IDurationFactory Duration { get; private set; }

	public ISlotStatusFactory Status { get; private set; }

	/// <summary>
	/// Returns the live list, so a caller's edits change what the board keeps.
	/// </summary>
	public List<IPiece> BrokenPieces
	{
		get
		{
			return m_brokenPieces;
		}
	}

	private ILevel Level
	{
		get
		{
			return _level;
		}
		set
		{
			// The sentinel is rebuilt from whichever level is assigned, so it always belongs to
			// the current level.
			_outOfBoard = value.CreateEmptyPiece(K_OUT_OF_BOARD_POSITION, this);
			_level = value;
		}
	}

	public IGameStack GameStack { get; set; }

	public List<SlotStatusInstance> StatusList
	{
		// Hands out a copy, so a caller's edits do not reach the board's list.
		get { return new List<SlotStatusInstance>(m_status); }
	}

	private MovimentManager m_movementAgent;
	public IMovimentManager MovementManager
	{
		get { return m_movementAgent; }
	}

	public List<LevelRequirement> Requirements
	{
		get
		{
			return Level.Requirements;
		}
	}

	/// <summary>
	/// Excludes the exit column: with 10 columns only X from 0 to 8 passes, while IsOutOfBoard
	/// still treats column 9 as on the board.
	/// </summary>
	public bool Contains(PiecePosition pos)
	{
		return pos.X >= 0 && pos.X < Columns - 1 && pos.Y >= 0 && pos.Y < Rows;
	}

	public static ILogicBoard Create(ILevel level, Action<CLogicBoard> register)
	{
		return new CLogicBoard(level, register);
	}

	public static ILogicBoard Create(ILevel level)
	{
		return new CLogicBoard(level);
	}

	#region Build board
	/// <summary>
	/// Builds the whole grid for the level's current stage part: squares and exit pieces first,
	/// then the boss, then shuffled normal pieces, with build events on both sides.
	/// </summary>
	private void CreateFromFactory(ILevel level)
	{
		ILevelPart part = level.GetPart(level.Stage);

		// Fires before any square exists, so listeners see the part but not the board's contents.
		_events.BeforeBuildStage.Trigger(part);

		List<PiecePosition> normalPiecePositions = new List<PiecePosition>();
		List<PiecePosition> pieceBossPositions = new List<PiecePosition>();
		// Each playable square collects drops when a non-empty piece enters, and each exit square
		// reacts to a viking reaching it; every playable position starts as a candidate for a
		// normal piece.
		for (int y = 0; y < Rows; y++)
		{
			for (int x = 0; x < Columns - 1; x++)
			{
				CBoardSquare slot = new CBoardSquare();
				slot.AddPieceEnteredEvent(TestForDrops);
				Slot[x, y] = slot;
				normalPiecePositions.Add(new PiecePosition(x, y));
			}
			CBoardSquare ending = new CBoardSquare();
			ending.AddPieceEnteredEvent(OnPieceEnteredExit);
			Slot[Columns - 1, y] = ending;
			// The exit square is filled immediately, so it never receives a normal piece.
			IPiece emptyPiece = level.CreateEmptyPiece(new PiecePosition(Columns - 1, y), this);
			SetPiece(emptyPiece);
		}

		// Adiciona Boss
		IConditionsCollection objective = level.Objectives;
		// A boss is placed only when the level's objectives hold an active KillBossCondition.
		if (objective.HasActive<KillBossCondition>())
		{
			List<PiecePosition> bossPosiblePositions = new List<PiecePosition>();
			IVikingParty viking = PartyManager.Party;
			// Row index i is also the party slot index: a row is a boss candidate only if that
			// slot's viking has a class other than the null class and is alive. The candidate
			// square is the last playable column, Columns - 2, which is 8 on a 10-wide board.
			for (int i = 0; i < Rows; i++)
			{
				IVikingClass vikingClass = viking.GetVikingData(i).GetVikingClass();
				bool isAlive = viking.IsAlive(i);
				if (!CVikingParty.NullVikingClass.Equals(vikingClass) && isAlive)
				{
					bossPosiblePositions.Add(new PiecePosition(Columns - 2, i));
				}
			}

			// With no candidate row there is no boss, and that column gets normal pieces like the
			// rest.
			if (bossPosiblePositions.Count > 0)
			{
				// Unity's integer Random.Range excludes the maximum, so the index runs from 0 to
				// Count - 1.
				int bossLayer = UnityEngine.Random.Range(0, bossPosiblePositions.Count);
				PiecePosition posBoss = bossPosiblePositions[bossLayer];
				IPiece monsterBoss = level.CreateBoss(posBoss, this);
				SetPiece(monsterBoss);
				normalPiecePositions.Remove(posBoss);
				// The square below the boss is set empty and kept from normal pieces unless the
				// boss is in the last row; for example, a boss at (8,1) on 4 rows empties (8,2),
				// and a boss at (8,3) empties nothing.
				if (posBoss.Y < Rows - 1)
				{
					PiecePosition pos = new PiecePosition(posBoss.X, posBoss.Y + 1);
					normalPiecePositions.Remove(pos);
					IPiece emptyPiece = level.CreateEmptyPiece(pos, this);
					SetPiece(emptyPiece);
				}
			}
		}

		// Repeatedly draws a random remaining position, which yields a random permutation, so
		// normal pieces are created in random order rather than row by row.
		List<PiecePosition> pieceNormalPositions = new List<PiecePosition>();
		while (normalPiecePositions.Count > 0)
		{
			int idx = UnityEngine.Random.Range(0, normalPiecePositions.Count);
			pieceNormalPositions.Add(normalPiecePositions[idx]);
			normalPiecePositions.RemoveAt(idx);
		}

		foreach (PiecePosition posNormal in pieceNormalPositions)
		{
			IPiece normalPiece = level.CreatePiece(posNormal, this);
			SetPiece(normalPiece);
		}

		// Fires once every square holds a piece.
		_events.AfterBuildStage.Trigger(this);
	}
	#endregion

	/// <summary>
	/// Logs the playable part of the grid row by row, one type code per piece, leaving out the exit
	/// column.
	/// </summary>
	public void DebugState()
	{
		string str = string.Empty;
		for (int y = 0; y < Rows; y++)
		{
			for (int x = 0; x < Columns - 1; x++)
			{
				PiecePosition pos = new PiecePosition(x, y);
				IPiece piece = GetPiece(pos);
				PieceUtils.EType type = PieceUtils.ToEnum(piece);
				str += PieceUtils.GetCodes(type)[0] + " ";
			}
			str += "\n";
		}

		Debug.Log(str);
	}

	/// <summary>
	/// Entered handler of the playable squares: any non-empty piece arriving collects the drops
	/// waiting there.
	/// </summary>
	private void TestForDrops(IPiece piece)
	{
		if (!piece.IsEmpty)
		{
			PickUpDrops(piece.Position);
		}
	}

	/// <summary>
	/// Entered handler of the exit squares. BeforeHeroCleared fires at once, while HeroCleared
	/// fires later, when the game stack activates the queued VikingClearCommand.
	/// </summary>
	private void OnPieceEnteredExit(IPiece piece)
	{
		if (piece.IsViking)
		{
			GameStack.AddCommand(CommandFactory.VikingClearPart(piece));
			_events.BeforeHeroCleared.Trigger(piece);
		}
	}

	/// <summary>
	/// Replaces every square, the exit column included, with a fresh empty piece. AllClear is held
	/// off meanwhile, so removing the last monster or other piece does not fire it. Each displaced
	/// piece still lands in BrokenPieces and raises entered handlers; drops and slot statuses are
	/// left in place.
	/// </summary>
	public void Clear()
	{
		m_stats.CanTrigger = false;
		for (int x = 0; x < Columns; x++)
		{
			for (int y = 0; y < Rows; y++)
			{
				PiecePosition pos = new PiecePosition(x, y);
				SetPiece(Level.CreateEmptyPiece(pos, this));
			}
		}
		m_stats.CanTrigger = true;
	}

	/// <summary>
	/// Runs after each tick. A tick with increments adds them to the running total; a tick without
	/// any resets the total. For example, ticks with 2, 1 and 0 increments give ChainCount 2, then
	/// 3, then 0.
	/// </summary>
	private void ResolveChainVote(ITickStats stats)
	{
		if (m_chainCountCurrent > 0)
		{
            ChainCount += m_chainCountCurrent;
		}
		else
		{
			ChainCount = 0;
		}
		m_chainCountCurrent = 0;
	}

	/// <summary>
	/// The one path that puts a piece in a square: it works out the square from the piece's own
	/// Position, which must lie within the grid.
	/// </summary>
	public void SetPiece(IPiece piece)
	{
		// Clearing pipe
		if (piece is CLogicHoldStatusPiece)
		{
			((CLogicHoldStatusPiece)piece).AddStatus();
			// The hold-status piece itself is never stored; after it has added its status, the
			// square receives a new empty piece at the same position.
			piece = new CLogicEmptyPiece(piece.Position, this);
		}

		// previous is null only while the build fills a square for the first time.
		IPiece previous = Slot[piece.Position.X, piece.Position.Y].Piece;
		if (previous != null)
		{
			// Setting the same piece again returns at once, with no stats change, no entered event
			// and no broadcast.
			if (previous.Equals(piece))
			{
				return;
			}
			// The removal can fire AllClear before the new piece is counted; for example,
			// replacing the last monster with another monster still fires it.
			m_stats.RemovePiece(previous);
			if (!m_brokenPieces.Contains(previous))
			{
				m_brokenPieces.Add(previous); // Break all evolution pieces
			}
		}

		// Entered handlers and the broadcast run before AddPiece, so a listener in them sees
		// counts that do not yet include the new piece.
		Slot[piece.Position.X, piece.Position.Y].Piece = piece;
		Slot[piece.Position.X, piece.Position.Y].RaisePieceEnteredEvent();
		m_broadcaster.TriggerSet(piece);

		m_stats.AddPiece(piece);
	}

	/// <summary>
	/// Order: the piece says goodbye, both destruction events fire with its position, and then an
	/// empty piece takes its square through SetPiece. That moves the old piece to BrokenPieces and
	/// may fire AllClear.
	/// </summary>
	public void DestroyPiece(IPiece piece)
	{
		piece.SayGoodbye();
		m_broadcaster.TriggerDestruction(piece, piece.Position);
		_events.PieceDestruction.Trigger(piece);
		SetPiece(Level.CreateEmptyPiece(piece.Position, this));
	}

	/// <summary>
	/// Any position off the grid gives the shared sentinel rather than throwing; the exit column is
	/// on the grid and returns its real piece.
	/// </summary>
	public IPiece GetPiece(PiecePosition pos)
	{
		if (IsOutOfBoard(pos))
		{
			return _outOfBoard;
		}
		return Slot[pos.X, pos.Y].Piece;
	}

	private bool IsOutOfBoard(PiecePosition pos)
	{
		return pos.X >= Columns || pos.Y >= Rows || pos.Y < 0 || pos.X < 0;
	}

	/// <summary>
	/// Positions are exchanged first, and the square contents are then moved using the new
	/// positions. Trace with p1 at (2,1) and p2 at (3,1): after SetPosition p1 is (3,1), tmp takes
	/// p2 from Slot[3,1], Slot[3,1] takes p1, and Slot[2,1] takes p2. Both pieces must sit in the
	/// squares their Position names. Stats are untouched, since both pieces stay on the board.
	/// </summary>
	public void SwapPieces(IPiece p1, IPiece p2)
	{
		PiecePosition p1Pos = p1.Position;
		p1.SetPosition(p2.Position);
		p2.SetPosition(p1Pos);

		IPiece tmp = Slot[p1.Position.X, p1.Position.Y].Piece;
		Slot[p1.Position.X, p1.Position.Y].Piece = Slot[p2.Position.X, p2.Position.Y].Piece;
		Slot[p2.Position.X, p2.Position.Y].Piece = tmp;
		Slot[p1.Position.X, p1.Position.Y].RaisePieceEnteredEvent();
		Slot[p2.Position.X, p2.Position.Y].RaisePieceEnteredEvent();
		m_broadcaster.TriggerSet(Slot[p1.Position.X, p1.Position.Y].Piece);
		m_broadcaster.TriggerSet(Slot[p2.Position.X, p2.Position.Y].Piece);
	}

	#region Events
	/// <summary>
	/// Returns the orthogonal neighbours in left, right, up, down order, dropping any off the grid;
	/// the exit column counts as on the grid.
	/// </summary>
	public List<PiecePosition> GetAdjacents(PiecePosition pos)
	{
		List<PiecePosition> list = new List<PiecePosition>();
		list.Add(new PiecePosition(pos.X - 1, pos.Y));
		list.Add(new PiecePosition(pos.X + 1, pos.Y));
		list.Add(new PiecePosition(pos.X, pos.Y - 1));
		list.Add(new PiecePosition(pos.X, pos.Y + 1));

		// Iterates backwards so that RemoveAt does not shift entries not yet checked.
		for (int i = list.Count - 1; i >= 0; i--)
		{
			if (IsOutOfBoard(list[i]))
			{
				list.RemoveAt(i);
			}
		}

		return list;
	}

	/// <summary>
	/// Returns the square's live drop list, so edits reach the square; off the grid it returns a
	/// new empty list.
	/// </summary>
	public List<IDrop> GetDrops(PiecePosition pos)
	{
		if (IsOutOfBoard(pos))
		{
			return new List<IDrop>();
		}
		return Slot[pos.X, pos.Y].Drops;
	}

	public void AddDrop(PiecePosition pos, IDrop drop)
	{
		if (IsOutOfBoard(pos))
		{
			return;
		}
		Slot[pos.X, pos.Y].AddDrop(drop);
	}

	/// <summary>
	/// Collects each drop not yet collected and leaves every drop in the list. It returns true only
	/// if at least one drop was newly collected by this call.
	/// </summary>
	public bool PickUpDrops(PiecePosition pos)
	{
		if (IsOutOfBoard(pos))
		{
			return false;
		}
		bool picked = false;
		if (Slot[pos.X, pos.Y].Drops.Count > 0)
		{
			foreach (IDrop drop in Slot[pos.X, pos.Y].Drops)
			{
				if (!drop.IsCollected)
				{
					drop.Collect();
					picked = true;
				}
			}

			return picked;
		}
		return false;
	}
	#endregion

	public int ChainCount { get; private set; }

	/// <summary>
	/// Counted only for the current tick; ResolveChainVote moves it into ChainCount.
	/// </summary>
	public void IncreaseChainCount()
	{
		m_chainCountCurrent++;
	}

	/// <summary>
	/// Counts the exit column, so this is 10, and the last playable X is Columns - 2.
	/// </summary>
	public int Columns
	{
		get
		{
			return Slot.GetLength(0);
		}
	}
	public int Rows
	{
		get
		{
			return Slot.GetLength(1);
		}
	}

	/// <summary>
	/// Lists the up to eight squares around pos, clipped at the grid edges, without pos itself. A
	/// corner such as (0,0) gives (0,1), (1,0) and (1,1); an interior square gives all eight.
	/// </summary>
	public List<PiecePosition> GetRoundSquare(PiecePosition pos)
	{
		List<PiecePosition> poss = new List<PiecePosition>();

		///
		/// 1 2 3
		///	4 5 6
		///	7 8 9
		///

		// num != 1, 4, 7
		if (pos.X > 0)
		{
			// num != 1
			if (pos.Y > 0)
			{
				PiecePosition leftTop = new PiecePosition(pos.X - 1, pos.Y - 1);
				poss.Add(leftTop);
			}

			// Left
			PiecePosition left = new PiecePosition(pos.X - 1, pos.Y);
			poss.Add(left);

			// num != 7
			if (pos.Y < Rows - 1)
			{
				PiecePosition leftDown = new PiecePosition(pos.X - 1, pos.Y + 1);
				poss.Add(leftDown);
			}
		}

		// num != 1, 2, 3
		if (pos.Y > 0)
		{
			PiecePosition top = new PiecePosition(pos.X, pos.Y - 1);
			poss.Add(top);
		}

		// num != 9, 8, 7
		if (pos.Y < Rows - 1)
		{
			PiecePosition down = new PiecePosition(pos.X, pos.Y + 1);
			poss.Add(down);
		}

		// num != 3, 6, 9
		if (pos.X < Columns - 1)
		{
			// num != 3
			if (pos.Y > 0)
			{
				PiecePosition rightTop = new PiecePosition(pos.X + 1, pos.Y - 1);
				poss.Add(rightTop);
			}

			// Right
			PiecePosition right = new PiecePosition(pos.X + 1, pos.Y);
			poss.Add(right);

			// num != 9
			if (pos.Y < Rows - 1)
			{
				PiecePosition rightDown = new PiecePosition(pos.X + 1, pos.Y + 1);
				poss.Add(rightDown);
			}
		}

		return poss;
	}

	/// <summary>
	/// Walks column by column, with x outer and y inner, including the exit column; during
	/// construction, before the build, it would yield the Piece of null squares.
	/// </summary>
	public IEnumerator<IPiece> GetEnumerator()
	{
		CBoardSquare[,] thisC = Slot;
		var width = thisC.GetLength(0);
		var height = thisC.GetLength(1);

		for (int x = 0; x < width; ++x)
		{
			for (int y = 0; y < height; ++y)
			{
				CBoardSquare square = thisC[x, y];
				yield return square.Piece;
			}
		}
	}

	public static IBoardEventsBroadcaster EventBroadcaster
	{
		get
		{
			return m_broadcaster;
		}
	}

	#region commands

	/// <summary>
	/// Makes commands bound to this board; apart from OpenDoors, which acts at once, each method
	/// returns a command that does nothing until it is activated.
	/// </summary>
	private class BoardCommandFactory : ICommandFactory
	{
		private CLogicBoard _board;

		public BoardCommandFactory(CLogicBoard board)
		{
			this._board = board;
		}

		/// <summary>
		/// Every listed direction gets its own shot, and each shot has the full pierce count.
		/// </summary>
		public CCommand PierceShotSequence(IPiece piece, IHitInfo hitInfo, int pierces, params EDirection[] directions)
		{
			return new PierceShotSequenceCommand(piece, _board, hitInfo, pierces, directions);
		}

		public CCommand LaseSweep(IPiece source, int row, IHitInfo hitInfo, int uniqueFactor)
		{
			return new LaserSweepCommand(source, _board, hitInfo, row);
		}

		public CCommand CreateFaintCommand(IPiece piece, int uniqueFactor, IEventTrigger toTrigger)
		{
			return new FaintCommand(piece, _board, uniqueFactor, toTrigger);
		}

		public CCommand CreateWalkCommand(LogicVikingPiece logicVikingPiece, PiecePosition targetPosition, int steps)
		{
			return new CWalkCommand(logicVikingPiece, targetPosition, steps, _board);
		}

		public CCommand CreateSpecialHitCommand(IPiece source, PiecePosition targetPosition, IHitInfo hitInfo, int uniqueFactor)
		{
			return new CEverAccumulatedHitCommand(source, targetPosition, hitInfo, uniqueFactor, _board, null);
		}

		public CCommand CreateHitCommand(IPiece source, PiecePosition targetPosition, IHitInfo hitInfo, int uniqueFactor)
		{
			return new CHitCommand(source, targetPosition, hitInfo, uniqueFactor, _board, null);
		}

		public CCommand CreateHitCommand(IPiece source, PiecePosition targetPosition, IHitInfo hitInfo, int uniqueFactor, IEventTrigger<IHitResult> toTrigger)
		{
			return new CHitCommand(source, targetPosition, hitInfo, uniqueFactor, _board, toTrigger);
		}

		public CCommand CreateSwapCommand(IPiece source, PiecePosition targetPosition, PiecePosition destinationPosition)
		{
			return new CSwapCommand(source, targetPosition, destinationPosition, _board);
		}

		public CCommand CreateCrossHitCommand(IPiece source, IHitInfo hitInfo, int uniqueFactor, IEventTrigger toTrigger)
		{
			return new CCrossHitCommand(source, hitInfo, uniqueFactor, _board, toTrigger);
		}

		public CCommand CreateSkeletonAttackCommand(IPiece source, PiecePosition[] positions, IHitInfo hitInfo, IEventTrigger toTrigger)
		{
			return new CSkeletonAttackCommand(source, positions, hitInfo, _board, toTrigger);
		}

		public CCommand CreateLeverCommand(LogicLeverPiece piece, IEventTrigger toTrigger)
		{
			return new LeverCommand(piece, _board, toTrigger);
		}

		public CCommand CreateBeastAttackCommand(LogicBeastSnailPiece beast, IHitInfo hitInfo, IEventTrigger toTrigger, IEventTrigger<PiecePosition> positions)
		{

			return new BeastAttackCommand(beast, _board, hitInfo, toTrigger, positions);
		}

		public CCommand CreateEldaLixAttackCommand(IPiece source, PiecePosition targetPosition, IEventTrigger toTrigger)
		{
			return new CItemSteal(source, targetPosition, _board, toTrigger);
		}

		/// <summary>
		/// The vikings are chosen when the command is created, not when it runs: each viking on the
		/// board other than source gets one energy. The cast relies on every piece with IsViking
		/// being a LogicVikingPiece.
		/// </summary>
		public CCommand CreateChieftanCommand(IPiece source)
		{
			List<CCommand> list = new List<CCommand>();
			foreach (IPiece p in _board)
			{
				if (p.IsViking && source != p)
				{
					list.Add(new EnergyRecoverCommand(source, (LogicVikingPiece)p, 1, _board));
				}
			}

			CommandGroup group = new CommandGroup(source, _board, "ChieftanPassive", null, false);
			group.AddCommands(list.ToArray());
			return group;
		}

		/// <summary>
		/// uniqueFactor defaults to -1 and vikingMove to false when omitted.
		/// </summary>
		public CCommand CreateSquareExplosionCommand(IPiece source, PiecePosition pos, IHitInfo hitInfo, IEventTrigger toTrigger, bool vikingMove = false, int uniqueFactor = -1)
		{
			return new SquareExplosionCommand(source, _board, pos, hitInfo, toTrigger, vikingMove, uniqueFactor);
		}

		public CCommand CreateAddStatusCommand(IPiece source, IPiece target, IPieceStatus status, IStartableDuration duration)
		{
			return new AddStatusCommand(source, target, status, duration, _board);
		}

		public CCommand CreateHealCommand(IPiece source, ILogicVikingPiece target, int healValue)
		{
			return new HealCommand(source, target, healValue, _board);
		}

		public CCommand VikingClearPart(IPiece viking)
		{
			return new VikingClearCommand(viking, _board);
		}
		/// <summary>
		/// Acts immediately rather than through a command: every door whose ID equals the lever's
		/// ID is opened.
		/// </summary>
		public void OpenDoors(LogicLeverPiece lever)
		{
			foreach (IPiece p in _board)
			{
				LogicDoorPiece door = p as LogicDoorPiece;
				if (door == null)
					continue;
				if (door.ID == lever.ID)
					door.Open();
			}
		}

		/// <summary>
		/// Does nothing but fire its optional trigger when activated.
		/// </summary>
		private class FaintCommand : CCommand
		{
			private IEventTrigger _trigger;

			public FaintCommand(IPiece piece, CLogicBoard board, int uniqueFactor, IEventTrigger trigger) : base(piece, piece.Position, board, uniqueFactor, false)
			{
				_trigger = trigger;
			}

			public override void Activate()
			{
				if (_trigger != null)
					_trigger.Trigger();
			}
		}

		/// <summary>
		/// Passes true for the base flag that the hit commands fill with their vikingMove value;
		/// activation fires the board's HeroCleared event with the viking.
		/// </summary>
		private class VikingClearCommand : CCommand
		{
			public VikingClearCommand(IPiece piece, CLogicBoard board) : base(piece, piece.Position, board, true)
			{
			}

			public override void Activate()
			{
				Board._events.HeroCleared.Trigger(Source);
			}
		}

		/// <summary>
		/// Bundles commands behind one target-less entry; the group's own event fires first, then
		/// its children activate in the order they were added.
		/// </summary>
		private class CommandGroup : CCommand
		{
			private List<CCommand> m_commands = new List<CCommand>();

			private IEventTrigger m_eventToTrigger;
			private string m_debugName;

			public CommandGroup(IPiece source, CLogicBoard board, string debugName, IEventTrigger eventToTrigger, bool vikingMove) : base(source, new PiecePosition(-1, -1), board, vikingMove)
			{
				m_debugName = debugName;
				m_eventToTrigger = eventToTrigger;
			}

			public void AddCommand(CCommand cmd)
			{
				m_commands.Add(cmd);
			}

			public void AddCommands(params CCommand[] cmds)
			{
				m_commands.AddRange(cmds);
			}

			public override void Activate()
			{
				if (m_eventToTrigger != null)
					m_eventToTrigger.Trigger();
				foreach (CCommand cmd in m_commands)
					cmd.Activate();
			}

			public override bool AcumulateCombo
			{
				get
				{
					// True only if at least one child accumulates combo, so an empty group gives
					// false.
					return m_commands.Count > 0 && m_commands.Any(cmd => cmd.AcumulateCombo);
				}
			}

			public override string ToString()
			{
				// Produces text such as "[CommandGroup:ChieftanPassive= { a, b } ]"; the doubled
				// braces are format escapes for literal braces.
				return string.Format("[CommandGroup:{0}= {{ {1} }} ]", m_debugName, string.Join(", ", m_commands.Select(p => p.ToString()).ToArray()));
			}
		}

		private class HealCommand : CCommand
		{
			private ILogicVikingPiece _target;

			private int _value;

			/// <summary>
			/// The target's position is read when the command is made, so a null target throws
			/// here.
			/// </summary>
			public HealCommand(IPiece source, ILogicVikingPiece target, int healValue, CLogicBoard board) : base(source, target.Position, board, false)
			{
				_target = target;
				_value = healValue;
			}

			public override void Activate()
			{
				_target.Life.Heal(_value);
			}

			public override bool AcumulateCombo
			{
				get
				{
					return false;
				}
			}
		}

		private class AddStatusCommand : CCommand
		{
			private IPiece _target;

			private IPieceStatus _status;

			private IStartableDuration _duration;

			public AddStatusCommand(IPiece source, IPiece target, IPieceStatus status, IStartableDuration duration, CLogicBoard board) : base(source, target.Position, board, false)
			{
				_target = target;
				_status = status;
				_duration = duration;
			}

			/// <summary>
			/// With a null target this logs an error instead of adding the status.
			/// </summary>
			public override void Activate()
			{
				if (_target != null)
				{
					_target.AddStatus(_status, _duration);
				}
				else
				{
					UnityEngine.Debug.LogError("Target to " + _status + " was null");
				}
			}

			public override bool AcumulateCombo
			{
				get
				{
					return false;
				}
			}
		}

		private class EnergyRecoverCommand : CCommand
		{
			private ILogicVikingPiece _target;

			private int _value;

			public EnergyRecoverCommand(IPiece source, ILogicVikingPiece target, int value, CLogicBoard board) : base(source, target.Position, board, false)
			{
				_target = target;
				_value = value;
			}

			public override void Activate()
			{
				_target.Energy.Recover(_value);
			}

			public override bool AcumulateCombo
			{
				get
				{
					return false;
				}
			}
		}

		private class CItemSteal : CCommand
		{
			private IEventTrigger m_eventToTrigger;
			public CItemSteal(IPiece source, PiecePosition targetPosition, CLogicBoard board, IEventTrigger eventToTrigger) : base(source, targetPosition, board, false)
			{
				m_eventToTrigger = eventToTrigger;
			}

			/// <summary>
			/// The event fires before the steal; the blue backpack is used while it is active,
			/// otherwise the Backpack singleton.
			/// </summary>
			public override void Activate()
			{
				m_eventToTrigger.Trigger();
				bool succeed = false;
				if (BlueBackpackLogic.IsActive)
				{
					succeed = BlueBackpackLogic.Steal();
				}
				else
				{
					succeed = Backpack.Instance.Steal();
				}
			}

			public override bool AcumulateCombo
			{
				get
				{
					return false;
				}
			}
		}

		private class CWalkCommand : CCommand
		{

			private int m_steps;
			private LogicVikingPiece m_sourceViking;

			public CWalkCommand(LogicVikingPiece source, PiecePosition targetPosition, int steps, CLogicBoard board) : base(source, targetPosition, board, true)
			{
				m_steps = steps;
				m_sourceViking = source;
			}

			/// <summary>
			/// Moves the viking one square by swapping it with the piece at the target, then asks
			/// it to walk the remaining steps; for example, 3 steps means one swap now and Walk(2).
			/// </summary>
			public override void Activate()
			{
				m_sourceViking.TriggerWalk();
				Board.SwapPieces(Source, Target);
				m_sourceViking.Walk(m_steps - 1);
			}

			public override bool AcumulateCombo
			{
				get
				{
					return false;
				}
			}
		}

		private class LeverCommand : CCommand
		{
			private IEventTrigger m_eventToTrigger;
			private LogicLeverPiece m_sourceLever;
			private int m_leverId;

			public LeverCommand(LogicLeverPiece source, CLogicBoard board, IEventTrigger trigger) : base(source, source.Position, board, false)
			{
				m_sourceLever = source;
				m_leverId = source.ID;
				m_eventToTrigger = trigger;
			}

			/// <summary>
			/// Order: the event fires, the matching doors open, and the lever is then destroyed and
			/// replaced by an empty piece.
			/// </summary>
			public override void Activate()
			{
				if (m_eventToTrigger != null)
					m_eventToTrigger.Trigger();
				Board.CommandFactory.OpenDoors(m_sourceLever);
				Board.DestroyPiece(m_sourceLever);
			}
		}

		/// <summary>
		/// Always counts toward the combo, and passes false for vikingMove whatever the source is.
		/// </summary>
		public class CEverAccumulatedHitCommand : CHitCommand
		{
			public CEverAccumulatedHitCommand(IPiece source, PiecePosition targetPosition, IHitInfo hitInfo, int uniqueFactor, CLogicBoard board, IEventTrigger<IHitResult> toTrigger) :
				base(source, targetPosition, hitInfo, uniqueFactor, board, toTrigger, false)
			{ }

			public override bool AcumulateCombo
			{
				get
				{
					return true;
				}
			}

		}

		public class CHitCommand : CCommand
		{
			private IHitInfo _hitInfo;
			private IEventTrigger<IHitResult> m_eventToTrigger;

			/// <summary>
			/// vikingMove comes from the source: true only for a non-null viking source.
			/// </summary>
			public CHitCommand(IPiece source, PiecePosition targetPosition, IHitInfo hitInfo, int uniqueFactor, CLogicBoard board, IEventTrigger<IHitResult> toTrigger) :
				this(source, targetPosition, hitInfo, uniqueFactor, board, toTrigger, source != null && source.IsViking)
			{ }

			public CHitCommand(IPiece source, PiecePosition targetPosition, IHitInfo hitInfo, int uniqueFactor, CLogicBoard board, IEventTrigger<IHitResult> toTrigger, bool vikingMove) : base(source, targetPosition, board, uniqueFactor, vikingMove)
			{
				_hitInfo = hitInfo;
				m_eventToTrigger = toTrigger;
			}

			public override void Activate()
			{
				Execute(Source, Target, _hitInfo, m_eventToTrigger);
			}

			/// <summary>
			/// Shared by the cross, skeleton and single hits. If hitInfo refuses the target, it
			/// returns null and the trigger does not fire; otherwise the trigger gets the hit's
			/// result.
			/// </summary>
			public static IHitResult Execute(IPiece source, IPiece target, IHitInfo hitInfo, IEventTrigger<IHitResult> toTrigger)
			{
				if (!hitInfo.CanHit(target))
				{
					return null;
				}
				IHitResult result = target.Hit(source, hitInfo);
				if (toTrigger != null)
					toTrigger.Trigger(result);
				return result;
			}

			public override string ToString()
			{
				return string.Format("[Hit: {0} with {1} ]", Target.Position, _hitInfo);
			}
		}

		private class CSwapCommand : CCommand
		{
			/// <summary>
			/// Target is the piece at targetPosition when the command is made; the piece at
			/// Destination is looked up only at activation, and source takes no part in the swap.
			/// </summary>
			public CSwapCommand(IPiece source, PiecePosition targetPosition, PiecePosition destinationPosition, CLogicBoard board) : base(source, targetPosition, board, source != null && source.IsViking )
			{
				Destination = destinationPosition;
			}
			private PiecePosition Destination { get; set; }

			public override void Activate()
			{
				Board.SwapPieces(Target, Board.GetPiece(Destination));
			}

			public override bool AcumulateCombo
			{
				get
				{
					return false;
				}
			}
		}

		private class CCrossHitCommand : CCommand
		{
			private IHitInfo _hitInfo;
			private IEventTrigger m_eventsToTrigger;

			public CCrossHitCommand(IPiece source, IHitInfo hitInfo, int uniqueFactor, CLogicBoard board, IEventTrigger toTrigger) : base(source, new PiecePosition(-1, -1), board, uniqueFactor, false)
			{
				_hitInfo = hitInfo;
				m_eventsToTrigger = toTrigger;
			}

			/// <summary>
			/// Hits right, up, down and left in that order; off-grid neighbours resolve to the
			/// sentinel and go through the same CanHit check.
			/// </summary>
			public override void Activate()
			{
				m_eventsToTrigger.Trigger();
				PiecePosition rightPos = new PiecePosition(Source.Position.X + 1, Source.Position.Y);
				PiecePosition upPos = new PiecePosition(Source.Position.X, Source.Position.Y - 1);
				PiecePosition downPos = new PiecePosition(Source.Position.X, Source.Position.Y + 1);
				PiecePosition leftPos = new PiecePosition(Source.Position.X - 1, Source.Position.Y);
				Hit(Board.GetPiece(rightPos));
				Hit(Board.GetPiece(upPos));
				Hit(Board.GetPiece(downPos));
				Hit(Board.GetPiece(leftPos));
			}

			private void Hit(IPiece piece)
			{
				CHitCommand.Execute(Source, piece, _hitInfo, null);
			}

			public override bool AcumulateCombo
			{
				get
				{
					// True if any of the four neighbours is non-empty, not a viking and
					// destructible; the sentinel is judged the same way.
					bool value = false;
					int sX = Source.Position.X;
					int sY = Source.Position.Y;
					PiecePosition[] pos = new PiecePosition[]
					{
						new PiecePosition(sX + 1, sY),
						new PiecePosition(sX, sY - 1),
						new PiecePosition(sX, sY + 1),
						new PiecePosition(sX - 1, sY),
					};

					foreach (PiecePosition p in pos)
					{
						IPiece piece = Board.GetPiece(p);
						value |= (!piece.IsEmpty && !piece.IsViking && piece.IsDestructable);
					}

					return value;
				}
			}
		}

		private class CSkeletonAttackCommand : CCommand
		{
			private PiecePosition[] m_positions;
			private IEventTrigger m_eventsToTrigger;
			private IHitInfo _hitInfo;

			public CSkeletonAttackCommand(IPiece source, PiecePosition[] positions, IHitInfo hitInfo, CLogicBoard board, IEventTrigger toTrigger) : base(source, new PiecePosition(-1, -1), board, false)
			{
				m_positions = positions;
				m_eventsToTrigger = toTrigger;
				_hitInfo = hitInfo;
			}

			/// <summary>
			/// Hits each given position in array order, each gated by CanHit through Execute.
			/// </summary>
			public override void Activate()
			{
				m_eventsToTrigger.Trigger();
				for (int i = 0; i < m_positions.Length; i++)
				{
					CHitCommand.Execute(Source, Board.GetPiece(m_positions[i]), _hitInfo, null);
				}
			}

		}

		private class PierceShotSequenceCommand : CCommand
		{
			private IEventTrigger<EDirection> _eventToTrigger;
			private List<EDirection> _directions;
			private IHitInfo _hitInfo;

			private int _pierces;

			public PierceShotSequenceCommand(IPiece source, CLogicBoard board, IHitInfo hitInfo, int pierces, params EDirection[] directions)
				: this(source, board, hitInfo, pierces, null, directions)
			{
			}

			public PierceShotSequenceCommand(IPiece source, CLogicBoard board, IHitInfo hitInfo, int pierces, IEventTrigger<EDirection> eventToTrigger, params EDirection[] directions) :
				base(source, source.Position, board, source != null && source.IsViking)
			{
				_directions = new List<EDirection>(directions);
				_eventToTrigger = eventToTrigger;
				_hitInfo = hitInfo;
				_pierces = pierces;
			}

			/// <summary>
			/// Follows the base PlayerMove flag, which comes from whether the source is a viking.
			/// </summary>
			public override bool AcumulateCombo
			{
				get
				{
					return PlayerMove;
				}
			}

			/// <summary>
			/// Each direction's shot is built and activated at once, in list order, rather than
			/// queued on the game stack.
			/// </summary>
			public override void Activate()
			{
				for (int i = 0; i < _directions.Count; ++i)
				{
					EDirection dir = _directions[i];
					PierceShotCommand cmd = new PierceShotCommand(Source, Board, _hitInfo, _pierces, _eventToTrigger, dir);
					cmd.Activate();
				}
			}
		}

		private class PierceShotCommand : CCommand
		{
			private IEventTrigger<EDirection> _eventToTrigger;
			private EDirection _direction;
			private IHitInfo _hitInfo;
			private int _pierces;

			public PierceShotCommand(IPiece source, CLogicBoard board, IHitInfo hitInfo, int pierces, IEventTrigger<EDirection> eventToTrigger, EDirection direction) : 
				base(source, source.Position, board, source != null && source.IsViking)
			{
				_direction = direction;
				_eventToTrigger = eventToTrigger;
				_hitInfo = hitInfo;
				_pierces = pierces;
			}

			/// <summary>
			/// Empty squares and pieces refused by CanHit are passed over without using up a
			/// pierce. Each hit uses one, and the shot stops when none are left. With pierces 2 it
			/// hits the first two hittable pieces along the sight line; with 0 or less it still
			/// hits one, because the first decrement already reaches zero or below.
			/// </summary>
			public override void Activate()
			{
				if (_eventToTrigger != null)
					_eventToTrigger.Trigger(_direction);

				// do pierce
				int maxPierce = _pierces;
				SightLine sight = new SightLine(Source, Board, _direction);
				IEnumerable<PiecePosition> targets = sight.Positions;

				foreach (PiecePosition pos in targets)
				{
					IPiece piece = Board.GetPiece(pos);
					if (!piece.IsEmpty)
					{
						if (!_hitInfo.CanHit(piece))
						{
							continue;
						}
						else
						{
							piece.Hit(Source, _hitInfo);
							maxPierce--;
							if (maxPierce <= 0)
								break;
						}
					}
				}
			}
		}

		private class LaserSweepCommand : CCommand
		{
			private IHitInfo _hitInfo;

			private int _row;

			public LaserSweepCommand(IPiece source, CLogicBoard board, IHitInfo hitInfo, int row) : 
				base(source, new PiecePosition(0, row), board, true)
			{
				_hitInfo = hitInfo;
				_row = row;
			}

			/// <summary>
			/// Sweeps every column of the row, the exit column included, hitting each non-empty
			/// piece that CanHit allows.
			/// </summary>
			public override void Activate()
			{
				for (int i = 0; i < Board.Columns; i++)
				{
					PiecePosition piecePos = new PiecePosition(i, _row);
					IPiece p = Board.GetPiece(piecePos);
					if (!_hitInfo.CanHit(p))
					{
						continue;
					}
					if (!p.IsEmpty)
					{
						p.Hit(Source, _hitInfo);
					}
				}
			}
		}

		private class SquareExplosionCommand : CCommand
		{
			private IHitInfo _hitInfo;
			private CEventSlot _event = new CEventSlot();

			/// <summary>
			/// The optional trigger is registered on a private event slot, which fires after all
			/// the hits.
			/// </summary>
			public SquareExplosionCommand(IPiece source, CLogicBoard board, 
                                          PiecePosition pos, IHitInfo hitInfo, IEventTrigger trigger, 
                                          bool vikingMove, int uniqueFactor) :
				base(source, pos, board, uniqueFactor, vikingMove)
			{
				_hitInfo = hitInfo;

				if (trigger != null)
					_event.Register(trigger);
			}

			/// <summary>
			/// Hits the ring around the target square but not the target square itself, each
			/// through a fresh hit command with uniqueFactor -1.
			/// </summary>
			public override void Activate()
			{
				foreach (PiecePosition sqPiece in Board.GetRoundSquare(TargetPosition))
				{
					IPiece piece = Board.GetPiece(sqPiece);
					CHitCommand cmd = new CHitCommand(Source, piece.Position, _hitInfo, -1, Board, null);
					cmd.Activate();
				}

				_event.Trigger();
			}
		}

		private class BeastAttackCommand : CCommand
		{

			private IEventTrigger<PiecePosition> _positions;

			private IEventTrigger _toTrigger;
			private LogicBeastSnailPiece _beast;
			private IHitInfo _hitInfo;

			public BeastAttackCommand(LogicBeastSnailPiece beast, CLogicBoard board, IHitInfo hitInfo, IEventTrigger toTrigger, IEventTrigger<PiecePosition> positions) : 
				base(beast, beast.Position, board, true)
			{
				_beast = beast;
				_hitInfo = hitInfo;
				_positions = positions;
				_toTrigger = toTrigger;
			}

			/// <summary>
			/// If the beast cannot attack now, the command does nothing, not even firing its
			/// trigger. Otherwise each non-empty, non-boss piece in the beast's row is hit and its
			/// position reported, whether or not CanHit let the hit land, and the beast then tries
			/// to escape.
			/// </summary>
			public override void Activate()
			{
				if (!_beast.CanAttackNow)
				{
					return;
				}

				_toTrigger.Trigger();

				int y = _beast.Position.Y;
				for (int x = 0; x < Board.Columns; x++)
				{
					PiecePosition pos = new PiecePosition(x, y);
					IPiece piece = Board.GetPiece(pos);
					if (!piece.IsEmpty && !piece.IsBoss)
					{
						CHitCommand command = new CHitCommand(Source, pos, _hitInfo, -1, Board, null);
						command.Activate();
						_positions.Trigger(pos);
					}
				}

				_beast.TryEscape();
			}
		}
	}
	#endregion

	/// <summary>
	/// One cell of the grid: its current piece, the drops lying on it, and the handlers run when a
	/// piece enters.
	/// </summary>
	protected class CBoardSquare
	{
		private IPiece m_piece;
		private List<IDrop> m_drops; // PowerUps, effects, etc
		private Action<IPiece> OnPieceEntered { get; set; }
		public CBoardSquare()
		{
			// A no-op handler keeps the delegate non-null, so invoking it is safe even after every
			// other handler has been removed.
			OnPieceEntered += (piece) => { return; };
			m_drops = new List<IDrop>();
		}

		public void AddPieceEnteredEvent(Action<IPiece> ev)
		{
			OnPieceEntered += ev;
		}

		public void RemovePieceEnteredEvent(Action<IPiece> ev)
		{
			OnPieceEntered -= ev;
		}

		public IPiece Piece
		{
			get
			{
				return m_piece;
			}
			set
			{
				m_piece = value;
			}
		}

		public List<IDrop> Drops
		{
			get
			{
				return m_drops;
			}
		}

		public void AddDrop(IDrop drop)
		{
			m_drops.Add(drop);
		}

		/// <summary>
		/// Tells the piece it was moved when it is a LogicPiece; the handlers receive that cast
		/// result, which is null for any other piece type.
		/// </summary>
		public void RaisePieceEnteredEvent()
		{
			LogicPiece lp = m_piece as LogicPiece;
			if (lp != null)
				lp.TriggerSwapped();
			OnPieceEntered(lp);
		}
	}

	/// <summary>
	/// Each event slot is exposed twice: the explicit ILogicBoardEvents members give the register
	/// side to outside subscribers, and the public properties give the trigger side that the board
	/// fires.
	/// </summary>
	public class LogicBoardEvents : ILogicBoardEvents
	{
		private CEventSlot<IPiece> _beforeHeroClearedListener = new CEventSlot<IPiece>();
		private CEventSlot<IPiece> _heroClearedListener = new CEventSlot<IPiece>();
		private CEventSlot<IPiece> _pieceDestructionListener = new CEventSlot<IPiece>();
		private CEventSlot<PiecePosition> _monsterExplosion = new CEventSlot<PiecePosition>();
		private CEventSlot<ILevelPart> _beforeBuildStage = new CEventSlot<ILevelPart>();
		private CEventSlot<ILogicBoard> _afterBuildStage = new CEventSlot<ILogicBoard>();

		#region ILogicBoardEvents implementation
		IEventRegister<IPiece> ILogicBoardEvents.BeforeHeroCleared
		{
			get
			{
				return _beforeHeroClearedListener;
			}
		}

		IEventRegister<IPiece> ILogicBoardEvents.OnHeroCleared
		{
			get
			{
				return _heroClearedListener;
			}
		}

		IEventRegister<IPiece> ILogicBoardEvents.OnPieceDestruction
		{
			get
			{
				return _pieceDestructionListener;
			}
		}

		IEventRegister<PiecePosition> ILogicBoardEvents.OnMonsterExplosion
		{
			get
			{
				return _monsterExplosion;
			}
		}
		#endregion

		public IEventTrigger<IPiece> BeforeHeroCleared
		{
			get { return _beforeHeroClearedListener; }
		}

		public IEventTrigger<IPiece> HeroCleared
		{
			get { return _heroClearedListener; }
		}

		public IEventTrigger<IPiece> PieceDestruction
		{
			get { return _pieceDestructionListener; }
		}

		public IEventTrigger<PiecePosition> MonsterExplosion
		{
			get { return _monsterExplosion; }
		}

		public IEventTrigger<ILevelPart> BeforeBuildStage
		{
			get
			{
				return _beforeBuildStage;
			}
		}
		public IEventTrigger<ILogicBoard> AfterBuildStage
		{
			get
			{
				return _afterBuildStage;
			}
		}
		IEventRegister<ILevelPart> ILogicBoardEvents.BeforeBuildStage
		{
			get
			{
				return _beforeBuildStage;
			}
		}
		IEventRegister<ILogicBoard> ILogicBoardEvents.AfterBuildStage
		{
			get
			{
				return _afterBuildStage;
			}
		}
	}

	/// <summary>
	/// Counts pieces by category, taking the first match in the order viking, monster, other
	/// non-empty, empty. AllClear fires when removing a monster or other piece leaves both of those
	/// counts at zero, while CanTrigger is set; vikings never affect it. For example, with one
	/// monster and no others, removing that monster fires it.
	/// </summary>
	private class LogicBoardStats : ILogicBoardStats
	{
		private int m_vikingPieces;
		private int m_monsterPieces;
		private int m_otherPieces;
		private int m_empties;
		private CEventSlot m_allClear = new CEventSlot();

		public LogicBoardStats()
		{
			CanTrigger = true;
		}

		public int VikingsCount
		{
			get { return this.m_vikingPieces; }
		}

		public int MonstersCount
		{
			get { return this.m_monsterPieces; }
		}

		public int OthersCount
		{
			get { return this.m_otherPieces; }
		}

		public IEventRegister AllClear
		{
			get { return m_allClear; }
		}

		public void AddPiece(IPiece piece)
		{
			if (piece.IsViking)
			{
				m_vikingPieces++;
			}
			else if (piece.IsMonster)
			{
				m_monsterPieces++;
			}
			else if (!piece.IsEmpty)
			{
				m_otherPieces++;
			}
			else
				m_empties++;
		}

		public void RemovePiece(IPiece piece)
		{
			if (piece.IsViking)
			{
				m_vikingPieces--;
			}
			else if (piece.IsMonster)
			{
				m_monsterPieces--;

				if (CanTrigger && m_monsterPieces == 0 && m_otherPieces == 0)
				{
					m_allClear.Trigger();
				}
			}
			else if (!piece.IsEmpty)
			{
				m_otherPieces--;
				if (CanTrigger && m_otherPieces == 0 && m_monsterPieces == 0)
				{
					m_allClear.Trigger();
				}
			}
			else
				m_empties--;
		}

		public void Clear()
		{
			m_vikingPieces = 0;
			m_monsterPieces = 0;
			m_otherPieces = 0;
		}

		/// <summary>
		/// When false, AllClear is held off; the board's Clear sets it false while it empties every
		/// square.
		/// </summary>
		public bool CanTrigger { get; set; }

		/// <summary>
		/// The last value is the total across all four counts.
		/// </summary>
		public override string ToString()
		{
			return string.Format("LogicBoardStats:\nVikings={0}\nMonsters={1}\nOthers={2}\nEmpties={3}\n{4}",
				VikingsCount, MonstersCount, OthersCount, m_empties, (VikingsCount + MonstersCount + OthersCount + m_empties));
		}

	}

	/// <summary>
	/// Holds the slot statuses currently active on the board and forwards each tick's BeforeTick to
	/// them.
	/// </summary>
	public class SlotStatusFactory : ISlotStatusFactory
	{
		private List<SlotStatusInstance> m_status = new List<SlotStatusInstance>();

		public SlotStatusFactory(CLogicBoard board)
		{
			Board = board;
		}

		public SlotStatusInstance this[int i] { get { return m_status[i]; } }
		public int Count { get { return m_status.Count; } }
		public CLogicBoard Board { get; set; }

		public void BeforeTick(ITickStats stats)
		{
			// Reads Count on every pass, so statuses added or removed during the loop change how
			// far it runs.
			for (int i = 0; i < m_status.Count; i++)
			{
				SlotStatusInstance instance = m_status[i];
				instance.Status.BeforeTick(stats);
			}
		}

		public void AddStatus(ISlotStatus status)
		{
			AddStatus(status, null);
		}

		/// <summary>
		/// A new status ends older statuses of exactly the same type on the same square. One
		/// without a duration is destroyed at once; one with a running duration is forced to
		/// expire, and its expiration handler destroys it. Already expired ones are left alone.
		/// </summary>
		public void AddStatus(ISlotStatus status, IDuration duration)
		{
			SlotStatusInstance item = new SlotStatusInstance(status, duration);
			PiecePosition pos = status.Position;

			// Walks backwards because destroying a status can run its OnDestroy cleanup, which
			// removes it from m_status.
			for (int i = m_status.Count - 1; i >= 0; i--)
			{
				SlotStatusInstance current = m_status[i];
				if (current.Position.Equals(pos) && current.Status.GetType() == status.GetType())
				{
					if (current.Duration == null)
					{
						current.Status.Destroy();
					}
					else if (!current.Duration.IsExpired)
					{
						current.Duration.ForceExpiration();
					}
				}
			}

			m_status.Add(item);
			// The position must lie within the grid, since the square is indexed directly.
			CBoardSquare bSquare = Board.Slot[pos.X, pos.Y];
			bSquare.AddPieceEnteredEvent(status.OnPieceEntered);
			// The closure captures this exact instance and square, so destroying the status
			// detaches only its own handler and list entry.
			status.OnDestroy.Register(() =>
			{
				bSquare.RemovePieceEnteredEvent(status.OnPieceEntered);
				m_status.Remove(item);
			});

			if (duration != null)
			{
				// When a duration is given, its expiry destroys the status, which in turn runs the
				// cleanup above.
				duration.OnExpiration.Register(() => status.Destroy());
			}

			DebugStatus();
		}

		public void DebugStatus()
		{
			string str = string.Empty;
			for (int i = 0; i < m_status.Count; i++)
			{
				str += m_status[i];
				str += (i + 1 < m_status.Count ? ", " : string.Empty);
			}
			Debug.Log("Valid Status = { " + str + " }");
		}

		/// <summary>
		/// A new spike trap is skipped when one already sits in the same row within one column.
		/// With a trap at (4,2), requests for (3,2), (4,2) or (5,2) are ignored, while (6,2) or
		/// (4,1) are added. It gets no duration, so it lasts until destroyed.
		/// </summary>
		public void AddSpikeTrap(PiecePosition pos)
		{
			List<SlotStatusInstance> status = m_status;
			for (int i = 0; i < status.Count; i++)
			{
				SlotStatusInstance statusInstance = status[i];
				if (statusInstance.Status is SpikeTrap)
				{
					if (Mathf.Abs(statusInstance.Status.Position.X - pos.X) <= 1 && statusInstance.Status.Position.Y == pos.Y)
					{
						return;
					}
				}
			}

			AddStatus(new SpikeTrap(Board, pos));
		}

		public void AddPoisonCloud(PiecePosition pos, IDuration duration)
		{
			AddStatus(new PoisonCloud(Board, pos), duration);
		}

		public void AddAnomaly(PiecePosition pos, int damageIntensity, IDuration duration)
		{
			AddStatus(new Anomaly(Board, pos, damageIntensity), duration);
		}
	}

	/// <summary>
	/// Offers each kind of event in two forms: a typed slot carrying the piece and position, and a
	/// string-keyed broadcast that carries PieceUtils.Definitions of the piece instead.
	/// </summary>
	private class BoardEventsBroadcaster : IBoardEventsBroadcaster
	{
		private BroadEvent<string, PiecePosition> _setEvent = new BroadEvent<string, PiecePosition>();
		private BroadEvent<string, PiecePosition> _destroyEvent = new BroadEvent<string, PiecePosition>();
		private CEventSlot<IPiece, PiecePosition> _set = new CEventSlot<IPiece, PiecePosition>();
		private CEventSlot<IPiece, PiecePosition> _destroy = new CEventSlot<IPiece, PiecePosition>();
		private CEventSlot<IPiece> _pieceCast = new CEventSlot<IPiece>();
		private CEventSlot<IItem> _itemUse = new CEventSlot<IItem>();

		private BroadEvent<string> _castEvent = new BroadEvent<string>();

		public IBroadEventRegister<string> CastEvent
		{
			get { return _castEvent; }
		}

		public IBroadEventRegister<string, PiecePosition> SetEvent
		{
			get
			{
				return _setEvent;
			}
		}

		public IBroadEventRegister<string, PiecePosition> DestroyEvent
		{
			get
			{
				return _destroyEvent;
			}
		}

		public IEventRegister<IPiece, PiecePosition> NewSetEvent
		{
			get { return _set; }
		}

		public IEventRegister<IPiece, PiecePosition> NewDestroyEvent
		{
			get { return _destroy; }
		}

		public IEventRegister<IPiece> PieceCastEvent
		{
			get { return _pieceCast; }
		}

		public IEventRegister<IItem> ItemUse
		{
			get { return _itemUse; }
		}

		public void TriggerCastMode(IPiece piece)
		{
			_pieceCast.Trigger(piece);
		}

		/// <summary>
		/// The typed event fires before the string-keyed one, both with the piece's current
		/// position.
		/// </summary>
		public void TriggerSet(IPiece piece)
		{
			_set.Trigger(piece, piece.Position);
			_setEvent.Trigger(PieceUtils.Definitions(piece), piece.Position);
		}

		/// <summary>
		/// Uses the position passed in rather than reading it from the piece.
		/// </summary>
		public void TriggerDestruction(IPiece piece, PiecePosition pos)
		{
			_destroy.Trigger(piece, pos);
			_destroyEvent.Trigger(PieceUtils.Definitions(piece), pos);
		}

		public void TriggerItemUse(IItem item)
		{
			_itemUse.Trigger(item);
		}

	}
}
