/*
 * Holds the shared quest plumbing. QuestPersistentData keeps a counter and a completion flag and
 * marks itself dirty on any real change, which Save methods check before writing. Quest turns its
 * serialized fields into an IQuestLogic on first use, hands it the persistent data, and forwards
 * lifecycle, progress and description calls to it. BasicQuestLogic gives logic classes their
 * defaults, and NotDevelopedQuestLogic covers types Quest has no logic for. The static
 * DynamicQuest registry stores Quest objects under numbered paths and keeps the next index in a
 * persistent counter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class QuestPersistentData
{
	/// <summary>
	/// Only these two fields are marked for serialization; the dirty flag tells Save whether a
	/// write is needed.
	/// </summary>
	[SerializeField] private int _count = 0;
	[SerializeField] private bool _completed = false;
	private bool _dirty = false;

	public QuestPersistentData()
	{ }

	public bool IsDirty
	{
		get { return _dirty; }
		set { _dirty = value; }
	}

	public bool IsCompleted
	{
		get { return _completed; }
		set
		{
			if (_completed != value)
			{
				_completed = value;
				_dirty = true;
			}
		}
	}

	public int Count
	{
		get { return _count; }
		// Setters mark the record dirty only on a real change: setting Count from 5 to 5 leaves it
		// clean, while 5 to 6 marks it dirty.
		set
		{
			if (_count != value)
			{
				_count = value;
				_dirty = true;
			}
		}
	}

	public override string ToString()
	{
		return string.Format("[DynamicQuest: _count:{0} _completed:{1}]", _count, _completed);
	}
}

public class DynamicQuest
{
	public DynamicQuest()
	{ }

	public static string K_DYNAMIC_QUEST_PERSISTENT_PATH =  "Dynamic/";
	public static string K_DYNAMIC_QUEST_DATA_PERSISTENT_PATH = K_DYNAMIC_QUEST_PERSISTENT_PATH + "Data/";

	private static PersistentValue<int> _count = PersistentValue<int>.At(K_DYNAMIC_QUEST_PERSISTENT_PATH + "DynamicCount.svd");
	public static int Count { get { return _count.Get; } }

	public static Quest Get(int i)
	{
		return PersistencyAdapter.Current.Load<Quest>(K_DYNAMIC_QUEST_PERSISTENT_PATH + i + ".svd");
	}

	public static int CreateQuest(Quest quest)
	{
		// With a stored count of 2, the quest gets progress path Dynamic/Data/2.svd, the count
		// becomes 3, the quest is saved at Dynamic/2.svd and 2 is returned; Get(2) loads it back
		// from that path.
		int index = _count.Get;

		quest.SetDataPath(K_DYNAMIC_QUEST_DATA_PERSISTENT_PATH + index + ".svd");
		_count.Set = index + 1;

		SaveQuest(quest, index);

		return index;
	}

	private static void SaveQuest(Quest quest, int id)
	{
		PersistencyAdapter.Current.Save<Quest>(K_DYNAMIC_QUEST_PERSISTENT_PATH + id + ".svd", quest);
	}
}

public abstract class BasicQuestLogic : IQuestLogic
{
	/// <summary>
	/// Subclasses read and write progress through this record, which stays null until
	/// SetPersistentData is called.
	/// </summary>
	protected QuestPersistentData _persistentData;
	private CEventSlot _onCompletion = new CEventSlot();

	protected BasicQuestLogic()
	{ }

	public QuestPersistentData Persistency
	{
		get { return _persistentData; }
	}
	public IEventRegister OnCompletion
	{ 
		get { return _onCompletion; }
	}

	public void SetPersistentData(QuestPersistentData data)
	{
		_persistentData = data;
	}

	/// <summary>
	/// Reads the record without a null check, so data must be attached first, whereas Progress
	/// falls back to 0.
	/// </summary>
	public virtual bool IsCompleted { get { return _persistentData.IsCompleted; } }

	public virtual void RegisterRun(IRun run)
	{
	}

	public virtual void UnregisterRun(IRun run)
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Stop()
	{
	}

	public virtual string CodeName
	{
		// The runtime type name, which Description extends; a class X with no namespace gives
		// X_DESCRIPTION.
		get { return this.GetType().ToString(); }
	}

	public virtual string Description
	{
		get { return CodeName + "_DESCRIPTION"; }
	}

	public virtual int Progress
	{
		get { return (_persistentData != null ? _persistentData.Count : 0); }
	}

	public virtual int Total
	{
		get { return 1; }
	}

	public override string ToString()
	{
		return _persistentData.ToString();
	}

}

/// <summary>
/// Used for quest types that Quest has no logic for, and always reports completed.
/// </summary>
public class NotDevelopedQuestLogic : BasicQuestLogic
{
	public NotDevelopedQuestLogic()
	{ }

	public override bool IsCompleted
	{
		get
		{
			return true;
		}
	}

	public override string ToString()
	{
		return string.Format("Not developed quest");
	}
}

[Serializable]
public class Quest : IQuest
{
	/// <summary>
	/// Set through SetDataPath and saved with the quest, so a quest loaded from the registry keeps
	/// its progress path.
	/// </summary>
	[SerializeField] private string _dataPath;

	[SerializeField] internal EQuestType _quest;
	[SerializeField] private string _stringData;
	[SerializeField] private UnityEngine.Object _obj;
	[SerializeField] private WorldInstance _world;
	[SerializeField] internal int _desiredCount;
	[SerializeField] internal int _id = 0;

	[SerializeField] internal List<LevelRewardData> _rewards = new List<LevelRewardData>();

	private string _codeName;

	private QuestPersistentData _persistency;
	private IQuestLogic _cached;

	private bool _started;
	private IRun _run;

	public Quest()
	{
	}

	void IQuest.RegisterRun(IRun run)
	{
		_run = run;
		Logic.RegisterRun(run);
	}

	void IQuest.UnregisterRun(IRun run)
	{
		Logic.UnregisterRun(run);
		_run = null;
	}

	private IQuestLogic Logic
	{
		get
		{
			// Built on first use from _quest, and unknown types get NotDevelopedQuestLogic, so
			// this never returns null. If progress has not been loaded yet, the logic receives
			// null and LoadFromFileIfNeeded attaches the record later.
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
				switch (_quest)
				{
				case EQuestType.COMPLETE_LEVEL:
					_cached = new CompleteLevelQuestLogic((_obj as WorldNode));
					break;
				case EQuestType.COMPLETE_WORLD:
					_cached = new CompleteWorldQuestLogic(_world);
					break;
				case EQuestType.GET_GOLD:
					_cached = new GetGoldQuestLogic(_desiredCount);
					break;
				case EQuestType.SAVE_GOLD:
					_cached = new SaveGoldQuestLogic(_desiredCount);
					break;
				case EQuestType.GET_FUEL:
					_cached = new GetFuelQuestLogic(_desiredCount);
					break;
				case EQuestType.SAVE_FUEL:
					_cached = new SaveFuelQuestLogic(_desiredCount);
					break;
				case EQuestType.DEFEAT_MONSTERS:
					// Monster and viking ids are 1-based, with 0 or an out-of-range id giving
					// null; item ids index AllItems from 0.
					_cached = new KillMonstersQuestLogic((_id > 0 && _id <= PieceUtils.Monsters.Count) ? PieceUtils.Monsters[_id - 1] : (PieceUtils.EType?)null, _desiredCount);
					break;
				case EQuestType.VIKING_LEVEL_UP:
					_cached = new VikingLevelUpQuestLogic((_id > 0 && _id <= PieceUtils.Vikings.Count) ? PieceUtils.Vikings[_id - 1] : (PieceUtils.EType?)null,_desiredCount);
					break;
				case EQuestType.HIRE_VIKING:
					_cached = new HireVikingQuestLogic((_id > 0 && _id <= PieceUtils.Vikings.Count) ? PieceUtils.Vikings[_id - 1] : (PieceUtils.EType?)null);
					break;
				case EQuestType.ACQUIRE_ITEM:
					_cached = new AcquireItemQuestLogic(ItemFactory.AllItems[_id]);
					break;
				case EQuestType.BUY_ITEM:
					_cached = new AcquireItemQuestLogic(ItemFactory.AllItems[_id]);
					break;
				case EQuestType.OPEN_CHESTS:
					_cached = new OpenChestQuestLogic(_desiredCount);
					break;
				case EQuestType.COMPLETE_VALHALLA_RANK:
					_cached = new CompleteValhallaQuestLogic(_desiredCount);
					break;
				default:
					_cached = new NotDevelopedQuestLogic();
					break;
				}
				_cached.SetPersistentData(_persistency);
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

	public string CodeName
	{
		get { return _codeName; }
		set { _codeName = value; }
	}

	public string Description
	{
		get { return Logic.Description; }
	}

	public int Progress
	{
		get { return Logic.Progress; }
	}

	public int Total
	{
		get { return Logic.Total; }
	}

	public override string ToString()
	{
		return string.Format(Logic.ToString());
	}

	public void SetDataPath(string path)
	{
		_dataPath = path;
	}

	public bool IsCompleted
	{
		get { return Logic.IsCompleted; }
	}

	public IRewardCollection Rewards
	{
		get
		{
			var collection = new RewardsCollection();
			// Walks _rewards from last to first, so the collection holds them in reverse order of
			// the serialized list.
			for(int i = _rewards.Count - 1; i >= 0; i--)
				collection.Add(_rewards[i].Build());

			return collection;
		}
	}

	public bool Started
	{
		get { return _started; }
	}

	public void Start()
	{
		Debug.LogWarning("Start quest " + _codeName);
		_started = true;
		Logic.Start();
	}

	public void Stop()
	{
		_started = false;
		Logic.Stop();
	}

	public void Save()
	{
		// Writes only loaded, dirty progress, to _dataPath, then clears the flag.
		if (_persistency != null && _persistency.IsDirty)
		{
			PersistencyAdapter.Current.Save<QuestPersistentData>(_dataPath, _persistency);
			_persistency.IsDirty = false;
		}
	}

	public void LoadFromFileIfNeeded()
	{
		// Loads at most once: an unset path or a missing file gives a fresh record, and logic
		// built before the load receives the record now.
		var persistency = _persistency;
		if (persistency == null)
		{
			_persistency = ((_dataPath != null && PersistencyAdapter.Current.Exists(_dataPath)) ? PersistencyAdapter.Current.Load<QuestPersistentData>(_dataPath) : new QuestPersistentData());
			if (_cached != null)
			{
				_cached.SetPersistentData(_persistency);
			}
		} 
	}
}
