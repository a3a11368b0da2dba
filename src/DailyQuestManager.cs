/*
 * Runs one daily quest at a time. The quest is built from a pool chosen by how far the party has
 * progressed plus a random id, and its progress and type are stored under fixed save paths. The
 * time it was rolled is also stored, so the next quest waits for the following reset hour. Update
 * drives the cycle: it pays out and clears a finished valid quest, then, once the due date has
 * passed, rolls new data, saves it, stamps the time and announces the quest. The quest is reached
 * through a lazily built DynamicQuestProvider, whose DynamicQuest turns its stored pool and id
 * into an IQuestLogic on first use, and a registered run is handed to that logic whenever it is
 * built.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyQuestManager
{
	/// <summary>
	/// Save path of the moment the current daily quest was rolled; Update writes it and Begin reads
	/// it back, so the daily timer carries across sessions.
	/// </summary>
	public const string LAST_DAILY_DATE_PATH = "cdqst.svd";
	private System.DateTime _begin;

	/// <summary>
	/// Built on the first read of Current and dropped by ClearCurrentQuest; the next read of
	/// Current builds a fresh one that reloads from storage.
	/// </summary>
	private DynamicQuestProvider _currentQuest;

	// popup elements
	private string _textCode;
	private EPopupTitleColor _color;

	// if IRun gets built late, it's registered here
	private IRun _currentRun;

	/// <summary>
	/// Only stores the popup text code and title color, which are passed unchanged to every
	/// QuestUpdater notification; the quest itself is not touched until Current is first read.
	/// </summary>
	public DailyQuestManager(string textCode, EPopupTitleColor color)
	{
		_textCode = textCode;
		_color = color;
	}

	/// <summary>
	/// Read from storage on every access, so DueDate, TimeToNextQuest and CanCreateNewQuest all see
	/// the latest value Update saved.
	/// </summary>
	public System.DateTime Begin
	{
		get
		{
			// _begin is not set through local var, but loaded from persistent data
			DateTime result = PersistencyAdapter.Current.LoadOrNew<DateTime>(LAST_DAILY_DATE_PATH);

			return result;
		}
	}

	public System.DateTime DueDate
	{
		get
		{
			// The next reset hour after Begin, not after now, so a quest rolled days ago keeps a
			// due date in the past until Update rolls a new one.
			return CalculateDueDate(Begin);
		}
	}

	// replaceable method given time
	static private System.DateTime CalculateDueDate(System.DateTime initialDate)
	{
		// Moves the date to the reset hour on the same day when that hour is still ahead, or on
		// the next day when it has been reached, then drops minutes and seconds. For example, with
		// a reset hour of 6, 14:35:20 becomes the next day at 14:35:20 minus 8 hours, then
		// 06:00:00; 03:10:05 gets 3 hours added and becomes 06:00:00 the same day.
		DateTime now = DateTime.Now;

		// With the hour exactly equal to the reset hour the date still moves a full day ahead.
		if (Constants.TAVERN_STOCK_RENEW_HOUR <= initialDate.Hour)   // daily reset Hour reached
		{
			initialDate = initialDate.AddDays(1);  // should point to tomorrow
			// add the hours between initial date and tavern reset, zeroth hour
			initialDate = initialDate.Add(TimeSpan.FromHours(Constants.TAVERN_STOCK_RENEW_HOUR - initialDate.Hour));
		}
		else                    // daily reset Hour not reached
		{
			// add the hours between initial date and tavern reset, zeroth hour
			initialDate = initialDate.AddHours(Constants.TAVERN_STOCK_RENEW_HOUR - initialDate.Hour);
		}

		// subtract minutes to "round" the time
		initialDate = initialDate.Subtract(TimeSpan.FromMinutes(initialDate.Minute));
		initialDate = initialDate.Subtract(TimeSpan.FromSeconds(initialDate.Second));

		return initialDate;
	}

	public System.TimeSpan TimeToNextQuest
	{
		get
		{
			// Negative once the due date has passed and Update has not yet rolled a new quest.
			System.DateTime dueDate = DueDate;
			System.DateTime now = DateTime.Now;

			return dueDate.Subtract(now);
		}
	}


	private bool CanCreateNewQuest
	{
		get
		{
			System.DateTime now = System.DateTime.Now;
			System.DateTime dueDate = DueDate;

			// Strictly earlier, so exactly at the due date no new quest is created yet.
			return (dueDate < now);
		}
	}

	public DynamicQuestProvider Current
	{
		get
		{
			// Building the provider also builds its DynamicQuest, whose constructor already
			// reloads saved state and starts it; the pending run is then attached and Start is
			// called again before announcing. A quest whose stored pool and id give no logic is
			// kept but not announced.
			if (_currentQuest == null)
			{
				_currentQuest = new DynamicQuestProvider();
				if (_currentQuest != null)
				{
					DynamicQuest q = _currentQuest.Get;
					if (q != null)
					{
						if (_currentRun != null)
						{
							q.RegisterRun(_currentRun);
						}
						q.Start();
						// another check and new values
						if (q.IsValid)
						{
							QuestUpdater.NotifyNewDailyQuest(q, _textCode, _color);
						}
					}
				}
			}

			return _currentQuest;
		}
	}


	static private int GetCurrentPool()
	{
		// Checks the last level of each act from the highest act down, so a party that finished
		// act 4 gets pool 3 without the lower checks running. A party that has not finished act 1
		// gets -1, which no pool in DynamicQuest handles, so its quest stays invalid with no
		// rewards.
		IVikingParty party = PartyManager.Party;
		IWorldProgression progression = party.Progression;

		if (progression.ClearedNode(DataGathering.Achievements.ACT4_LEVELS[DataGathering.Achievements.ACT4_LEVELS.Length - 1])) // All act 4 cleared
		{
			return 3;
		}
		else if (progression.ClearedNode(DataGathering.Achievements.ACT3_LEVELS[DataGathering.Achievements.ACT3_LEVELS.Length - 1])) // All act 3 cleared
		{
			return 2;
		}
		else if (progression.ClearedNode(DataGathering.Achievements.ACT2_LEVELS[DataGathering.Achievements.ACT2_LEVELS.Length - 1])) // All act 2 cleared
		{
			return 1;
		}
		else if (progression.ClearedNode(DataGathering.Achievements.ACT1_LEVELS[DataGathering.Achievements.ACT1_LEVELS.Length - 1])) // All act 1 cleared
		{
			return 0;
		}
		else
		{
			// return invalid
			return -1;
		}
	}


	private void ClearCurrentQuest()
	{
		// Stops the logic and deletes the quest's saved progress and type before dropping the
		// provider, so the next read of Current rebuilds from the emptied storage.
		_currentQuest.Get.Clear();
		_currentQuest = null;
	}


	public void Update()
	{
		// Completion is handled only for a valid quest, because an invalid one reports IsCompleted
		// as true.
		if (Current != null && Current.Get != null && Current.Get.IsCompleted && Current.Get.IsValid)
		{
			Debug.LogError("Finish Daily quest");
			DynamicQuest q = Current.Get;

			// CACHE TO AVOID NullReferenceExcept
			QuestUpdater.NotifyCompleteDailyQuest(new FakeCachedQuest(q), _textCode, _color);

			// The popup gets a snapshot because ClearCurrentQuest below wipes the data that
			// Description, Progress and Rewards are read from; rewards are paid and the logic
			// stopped before that clear.
			q.Rewards.GiveAll();
			q.Stop();

			ClearCurrentQuest();
		}

		// new quest covers old quest too + sets Pool, so we don't have to check for pool here:
		if (!CanCreateNewQuest)
		{
			// Until the reset hour after the last roll has passed, the current quest stays as it
			// is, even a finished and cleared one.
			return;
		}

		// SetData clears the old quest first and reduces the random id to the pool's table size.
		// With pool -1 the quest ends up invalid, and its Save below returns without writing
		// because it has no logic.
		Current.Get.SetData(GetCurrentPool(), K10Random.Less(42));
		Current.Get.Save();

		// Stamping now moves DueDate to the next reset hour, so this branch runs at most once per
		// reset period, even when the rolled quest turned out invalid.
		PersistencyAdapter.Current.Save<DateTime>(LAST_DAILY_DATE_PATH, System.DateTime.Now);

		Debug.LogError("cdqst.svd set to " + System.DateTime.Now);

		// ^ new quest created here
		DynamicQuest newQ = Current.Get;
		if (newQ != null && newQ.IsValid)
		{
			newQ.Start();
			QuestUpdater.NotifyNewDailyQuest(newQ, _textCode , _color);
		}
	}

	public void RegisterRun(IRun run)
	{
		// A different run replaces the old one, which is first unregistered from the quest;
		// registering the same run again just forwards it once more. Reading Current here can
		// build the quest.
		if (_currentRun != run)
		{
			UnregisterRun(_currentRun);
		}
		_currentRun = run;
		if (Current == null)
		{
			return;
		}
		DynamicQuest q = Current.Get;
		if (q != null)
		{
			q.RegisterRun(_currentRun);
		}
	}

	public void UnregisterRun(IRun run)
	{
		// Ignored unless run is the one currently registered.
		if (_currentRun != run)
		{
			return;
		}
		_currentRun = null;
		if (Current == null)
		{
			return;
		}
		DynamicQuest q = Current.Get;
		if (q != null)
		{
			q.UnregisterRun(run);
		}
	}

	public void Save()
	{
		// Save, ClearProgress and Revert reach the quest through Current, so each can build it
		// first; ClearProgress wipes stored progress and type without dropping the provider.
		Current.Get.Save();
	}

	public void ClearProgress()
	{
		Current.Get.Clear();
	}

	public void Revert()
	{
		Current.Get.Revert();
	}


	[Serializable]
	public class DynamicQuestTypeData
	{
		/// <summary>
		/// Pool -1 matches the value GetCurrentPool returns when no act is finished and has no
		/// entry in GetData or Rewards, so default data makes an invalid quest.
		/// </summary>
		public DynamicQuestTypeData() : this(-1, 0)
		{
		}
		public DynamicQuestTypeData(int pool, int id)
		{
			Pool = pool;
			Id = id;
		}

		public int Pool { get; set; }
		public int Id { get; set; }

		public override string ToString()
		{
			return string.Format("[DynamicQuestTypeData: Pool={0}, Id={1}]", Pool, Id);
		}
	}

	public class DynamicQuestProvider
	{
		/// <summary>
		/// Holds a single DynamicQuest, built on the first read of Get and reused for the life of
		/// the provider.
		/// </summary>
		private DynamicQuest _cached;

		public DynamicQuestProvider()
		{
		}

		public DynamicQuest Get
		{
			get
			{
				if (_cached == null)
				{
					_cached = new DynamicQuest();
				}

				return _cached;
			}
		}
	}

	[Serializable]
	public class DynamicQuest : IQuest
	{
		/// <summary>
		/// Progress and quest type are saved under separate fixed paths, so only one daily quest is
		/// stored at a time.
		/// </summary>
		public const string DAILY_DATA_PATH = "cdqd.svd";
		public const string DAILY_TYPE_PATH = "cdqt.svd";

		private DynamicQuestTypeData _data = new DynamicQuestTypeData();

		/// <summary>
		/// _started and _run are kept so that logic built later, after SetData or Clear, is started
		/// and given the run as soon as it exists.
		/// </summary>
		private bool _started;
		private IRun _run;

		private QuestPersistentData _persistency;
		private IQuestLogic _cached;

		public DynamicQuest()
		{
			// Loads saved progress and type, then marks the quest started, which builds its logic
			// right away.
			Revert();
			Start();
		}

		public string CodeName
		{
			get { return "DailyQuest"; }
		}

		public string Description
		{
			// When the stored pool and id give no logic, Description, Progress and Total fall back
			// to a placeholder text, 0 and 1.
			get { return IsValid ? Logic.Description : "NULL_DailyQuest"; }
		}

		public int Progress
		{
			get { return (IsValid ? Logic.Progress : 0); }
		}

		public int Total
		{
			get { return IsValid ? Logic.Total : 1; }
		}

		public bool IsValid
		{
			get
			{
				return (Logic != null);
			}
		}

		public void RegisterRun(IRun run)
		{
			_run = run;
			if (IsValid) Logic.RegisterRun(run);
		}

		public void UnregisterRun(IRun run)
		{
			if (IsValid) Logic.UnregisterRun(run);
			_run = null;
		}

		public override string ToString()
		{
			return string.Format("_persistency:{0} | _data:{1} | IsValid:{2}", _persistency != null ? _persistency.ToString() : "NULL", _data != null ? _data.ToString() : "NULL", IsValid);
		}

		public bool IsCompleted
		{
			// An invalid quest counts as completed; Update also checks IsValid, so such a quest is
			// never paid out.
			get { return IsValid ? Logic.IsCompleted : true; }
		}

		public bool Started
		{
			get { return _started && IsValid; }
		}

		public IRewardCollection Rewards
		{
			get
			{
				// Rebuilt from the pool on each read: pool 0 gives 2000 XP and 2 fuel, pool 3 only
				// 20 fuel, and any other pool such as -1 gives an empty collection.
				int exp = 0, fuel = 0;
				switch (_data.Pool)
				{
					case 0:
						fuel = 2;
						exp = 2000;
						break;
					case 1:
						fuel = 3;
						exp = 3500;
						break;
					case 2:
						fuel = 5;
						exp = 5000;
						break;
					case 3:
						fuel = 20;
						break;
				}

				var collection = new RewardsCollection();
				if (exp > 0)
				{
					collection.Add(new LevelRewardData
					{
						_reward = LevelRewardData.EReward.XP,
						_intValue = (uint)exp,
						_intValue2 = 3u
					}.Build());
				}
				if (fuel > 0)
				{
					collection.Add(new LevelRewardData
					{
						_reward = LevelRewardData.EReward.FUEL,
						_intValue = (uint)fuel
					}.Build());
				}
				return collection;
			}
		}

		public void Start()
		{
			_started = true;
			if (Logic != null) Logic.Start();
		}

		public void Stop()
		{
			_started = false;
			if (Logic != null) Logic.Stop();
		}

		public void Revert()
		{
			// Replaces both in-memory records with what is stored, without rebuilding logic that
			// already exists.
			_persistency = PersistencyAdapter.Current.LoadOrNew<QuestPersistentData>(DAILY_DATA_PATH);
			_data = PersistencyAdapter.Current.LoadOrNew<DynamicQuestTypeData>(DAILY_TYPE_PATH);
		}

		public void Clear()
		{
			// Stops and drops the logic, deletes both save files and resets to fresh data with
			// pool -1; _started and _run are kept for the next logic built.
			if (_cached != null)
			{
				_cached.Stop();
				_cached = null;
			}
			PersistencyAdapter.Current.Delete(DAILY_DATA_PATH);
			PersistencyAdapter.Current.Delete(DAILY_TYPE_PATH);
			_persistency = new QuestPersistentData();
			_data = new DynamicQuestTypeData();
		}

		public void Save()
		{
			// Nothing is written while the quest has no logic. Progress is written only when
			// marked dirty, with the flag cleared afterwards; the type data is written on every
			// call that gets this far.
			Debug.LogWarning("SaveDailyProgress" + (Logic == null ? "NULL" : Logic.Persistency.ToString()));
			if (Logic == null)
			{
				return;
			}
			var persistency = Logic.Persistency;
			if (persistency != null && persistency.IsDirty)
			{
				PersistencyAdapter.Current.Save<QuestPersistentData>(DAILY_DATA_PATH, persistency);
				persistency.IsDirty = false;
			}
			if (_data != null)
			{
				PersistencyAdapter.Current.Save<DynamicQuestTypeData>(DAILY_TYPE_PATH, _data);
			}
		}

		public void SetData(int pool, int id)
		{

			Debug.Log("SetData " + pool + " " + id);

			// Clear runs first so the old quest's progress cannot carry over. Pool 3 has six
			// entries and the others seven, so id 41 becomes 5 (hire a viking) in pool 3 and 6
			// (get fuel) in pool 0; a negative id leaves a negative remainder, which GetData does
			// not match.
			Clear();
			_data.Pool = pool;

			// avoid inapt quests
			if (pool == 3)
			{
				_data.Id = id % 6;
			}
			else
			{
				_data.Id = id % 7;
			}

			// Reading Logic builds the new logic from the data just set.
			if (_started && Logic != null)
			{
				Logic.Start();
			}
		}

		private bool GetData(ref EQuestType qtype, out int desiredCount, out int idProp)
		{
			// Outputs start at 0, and qtype keeps the caller's value when false is returned for an
			// unknown pool or id. Only the specific-monster entries set idProp; for every other
			// entry Logic receives 0 and passes null as the type.
			idProp = 0;
			desiredCount = 0;

			switch (_data.Pool)
			{
				case 0:
					switch (_data.Id)
					{
						case 0:
							qtype = EQuestType.DEFEAT_MONSTERS;
							desiredCount = 60;
							return true;
						case 1:
							qtype = EQuestType.DEFEAT_MONSTERS;
							desiredCount = 5;
							idProp = Constants.DAILY_QUEST_ACT2_DEFEAT_SPECIFIC_TYPE;
							return true;
						case 2:
							qtype = EQuestType.GET_GOLD;
							desiredCount = 250;
							return true;
						case 3:
							qtype = EQuestType.OPEN_CHESTS;
							desiredCount = 3;
							return true;
						case 4:
							qtype = EQuestType.VIKING_LEVEL_UP;
							desiredCount = 5;
							return true;
						case 5:
							qtype = EQuestType.HIRE_VIKING;
							desiredCount = 1;
							return true;
						case 6:
							qtype = EQuestType.GET_FUEL;
							desiredCount = 1;
							return true;
					}
					break;
				case 1:
					switch (_data.Id)
					{
						case 0:
							qtype = EQuestType.DEFEAT_MONSTERS;
							desiredCount = 80;
							return true;
						case 1:
							qtype = EQuestType.DEFEAT_MONSTERS;
							desiredCount = 12;
							idProp = Constants.DAILY_QUEST_ACT3_DEFEAT_SPECIFIC_TYPE;
							return true;
						case 2:
							qtype = EQuestType.GET_GOLD;
							desiredCount = 1000;
							return true;
						case 3:
							qtype = EQuestType.OPEN_CHESTS;
							desiredCount = 4;
							return true;
						case 4:
							qtype = EQuestType.VIKING_LEVEL_UP;
							desiredCount = 7;
							return true;
						case 5:
							qtype = EQuestType.HIRE_VIKING;
							desiredCount = 1;
							return true;
						case 6:
							qtype = EQuestType.GET_FUEL;
							desiredCount = 2;
							return true;
					}
					break;
				case 2:
					switch (_data.Id)
					{
						case 0:
							qtype = EQuestType.DEFEAT_MONSTERS;
							desiredCount = 100;
							return true;
						case 1:
							qtype = EQuestType.DEFEAT_MONSTERS;
							desiredCount = 12;
							idProp = Constants.DAILY_QUEST_ACT4_DEFEAT_SPECIFIC_TYPE;
							return true;
						case 2:
							qtype = EQuestType.GET_GOLD;
							desiredCount = 2000;
							return true;
						case 3:
							qtype = EQuestType.OPEN_CHESTS;
							desiredCount = 5;
							return true;
						case 4:
							qtype = EQuestType.VIKING_LEVEL_UP;
							desiredCount = 9;
							return true;
						case 5:
							qtype = EQuestType.HIRE_VIKING;
							desiredCount = 1;
							return true;
						case 6:
							qtype = EQuestType.GET_FUEL;
							desiredCount = 3;
							return true;
					}
					break;
				case 3:
					switch (_data.Id)
					{
						case 0:
							qtype = EQuestType.DEFEAT_MONSTERS;
							desiredCount = 120;
							return true;
						case 1:
							qtype = EQuestType.DEFEAT_MONSTERS;
							desiredCount = 3;
							idProp = Constants.DAILY_QUEST_ENDGAME_DEFEAT_SPECIFIC_TYPE;
							return true;
						case 2:
							qtype = EQuestType.GET_GOLD;
							desiredCount = 3000;
							return true;
						case 3:
							qtype = EQuestType.COMPLETE_VALHALLA_RANK;
							desiredCount = 9;
							return true;
						case 4:
							qtype = EQuestType.VIKING_LEVEL_UP;
							desiredCount = 9;
							return true;
						case 5:
							qtype = EQuestType.HIRE_VIKING;
							desiredCount = 1;
							return true;
					}
					break;
			}
			return false;
		}

		private QuestPersistentData PersistentData
		{
			get
			{
				// Returns the held record unless it is missing or marked dirty; in either case it
				// is replaced by what is stored under DAILY_DATA_PATH.
				if (_persistency == null || _persistency.IsDirty)
				{
					_persistency = PersistencyAdapter.Current.LoadOrNew<QuestPersistentData>(DAILY_DATA_PATH);
				}

				return _persistency;
			}
		}

		private DynamicQuestTypeData QusetType
		{
			get
			{
				return PersistencyAdapter.Current.LoadOrNew<DynamicQuestTypeData>(DAILY_DATA_PATH);
			}
		}

		private IQuestLogic Logic
		{
			get
			{
				// Built only when missing: the type from GetData picks the logic class, the saved
				// progress is attached, and the logic is started and given the run if the quest
				// has them. It stays null when GetData finds no entry, which is what makes IsValid
				// false.
				if (_cached == null)
				{
					if (_cached != null)
					{
						if (_started)
						{
							_cached.Stop();
						}
						if (_run != null)
						{
							_cached.UnregisterRun(_run);
						}
					}
					EQuestType quest = EQuestType.GET_GOLD;
					int desiredCount;
					int idProp;
					bool result = GetData(ref quest, out desiredCount, out idProp);
					_cached = null;
					if (result)
					{
						switch (quest)
						{
							case EQuestType.GET_GOLD:
								_cached = new GetGoldQuestLogic(desiredCount);
								break;
							case EQuestType.SAVE_GOLD:
								_cached = new SaveGoldQuestLogic(desiredCount);
								break;
							case EQuestType.GET_FUEL:
								_cached = new GetFuelQuestLogic(desiredCount);
								break;
							case EQuestType.SAVE_FUEL:
								_cached = new SaveFuelQuestLogic(desiredCount);
								break;
							case EQuestType.DEFEAT_MONSTERS:
								// idProp is 1-based here: 3 selects Monsters[2], while 0 or
								// anything past the list gives null.
								_cached = new KillMonstersQuestLogic(idProp > 0 && idProp <= PieceUtils.Monsters.Count ? PieceUtils.Monsters[idProp - 1] : (PieceUtils.EType?)null, desiredCount);
								break;
							case EQuestType.VIKING_LEVEL_UP:
								_cached = new VikingLevelUpQuestLogic(idProp > 0 && idProp <= PieceUtils.Vikings.Count ? PieceUtils.Vikings[idProp - 1] : (PieceUtils.EType?)null, desiredCount);
								break;
							case EQuestType.HIRE_VIKING:
								_cached = new HireNewVikingQuestLogic(desiredCount);
								break;
							case EQuestType.ACQUIRE_ITEM:
								_cached = new AcquireItemQuestLogic(ItemFactory.AllItems[idProp]);
								break;
							case EQuestType.BUY_ITEM:
								_cached = new AcquireItemQuestLogic(ItemFactory.AllItems[idProp]);
								break;
							case EQuestType.OPEN_CHESTS:
								_cached = new OpenChestQuestLogic(desiredCount);
								break;
							case EQuestType.COMPLETE_VALHALLA_RANK:
								_cached = new CompleteValhallaQuestLogic(desiredCount);
								break;
						}
						if (_cached != null)
						{
							_cached.SetPersistentData(PersistentData);
						}
					}
					if (_cached != null)
					{
						if (_started)
						{
							_cached.Start();
						}
						if (_run != null)
						{
							_cached.RegisterRun(_run);
						}
					}
				}
				return _cached;
			}
		}
	}

	// cached quest object, all strings cached separately
	private class FakeCachedQuest : IQuest
	{
		/// <summary>
		/// Copies every value at construction, including a new collection holding the rewards, so
		/// the popup keeps them after the real quest is cleared; later changes to that quest are
		/// not seen.
		/// </summary>
		public FakeCachedQuest(DynamicQuest quest)
		{
			IsCompleted = quest.IsCompleted;
			RewardsCollection rc = new RewardsCollection();
			rc.AddRange(quest.Rewards);
			Rewards = rc;

			CodeName = quest.CodeName;
			Description = quest.Description;

			Progress = quest.Progress;
			Total = quest.Total;
			Started = quest.Started;
		}

		/// <summary>
		/// Lifecycle calls do nothing on the snapshot.
		/// </summary>
		void IQuest.Start()
		{
		}

		void IQuest.RegisterRun(IRun run)
		{
		}

		void IQuest.UnregisterRun(IRun run)
		{
		}

		void IQuest.Stop()
		{
		}

		public bool IsCompleted { get; set; }
		public IRewardCollection Rewards { get; set; }
		public string CodeName { get; set; }
		public string Description { get; set; }
		public int Progress { get; set; }
		public int Total { get; set; }
		public bool Started { get; set; }
	}
}
