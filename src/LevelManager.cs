/*
 * Tracks which level will be played next and builds it on request. The Choose overloads only store
 * a WorldLevelProvider in a static field. RequestChosen builds level data from that provider, or a
 * default capsule when nothing is chosen. It then wraps the data in a WorldLevel and registers
 * start, finish and complete callbacks. On completion, the active world either clears a Valhalla
 * rank and gives its rewards or clears its saved progression node.
 */
using UnityEngine;


public class LevelManager
{
	public class WorldLevelProvider
	{
		public string SaveName { get; private set; }
		public object Data{ get; private set; }
		public int? ValhallaRank { get { return _valhallaRank; } }
		
		public ILevelProvider LevelProvider{ get{ return _levelProvider; }}

		ILevelProvider _levelProvider;
        int? _valhallaRank;

        public WorldLevelProvider(IWorldNode worldNode, ILevelProvider level)
        {
            // A null world node gives an empty save name and null data, so WorldLevel makes no
            // cache later.
            SaveName = worldNode != null ? worldNode.SaveName : string.Empty;
            Data = worldNode != null ? worldNode.Data : null;
            _levelProvider = level;
        }

        /// <summary>
        /// This constructor leaves SaveName and Data null, so only the rank path applies.
        /// </summary>
        public WorldLevelProvider(ILevelProvider level, int valhallaRank)
        {
            _levelProvider = level;
            _valhallaRank = valhallaRank;
        }
    }

    public class WorldLevel : IWorldLevel
    {
        public string SaveName { get;private set; }
        public object Data { get; private set; }
        public ILevel Level { get{return _level;} }

        ILevel _level;
        WorldLevelProvider _provider;
        CacheLevel _cache;
        int? _valhallaRank;

        public WorldLevel(ILevel level, WorldLevelProvider provider)
        {
            _level = level;
            _provider = provider;
            // A rank set here switches FinishLevel to the Valhalla branch.
            _valhallaRank = provider != null ? provider.ValhallaRank : null;

            // A cache is made only when the provider carries both data and a save name.
            if (provider != null && provider.Data != null && provider.SaveName != null)
            {
                _cache = new CacheLevel(provider.SaveName, provider.Data);
            }
        }

        public void FinishLevel()
        {
            Debug.Log("Finish Level " + (_valhallaRank != null) +" _cache:" + (_cache != null));

            // The Valhalla branch takes precedence, and the cache is not cleared in that case.
            if (_valhallaRank != null)
            {
                ValhallaManager.ClearRank(_valhallaRank.Value);

                // Level data is built again from the provider just to read its rewards.
                // RewardScreen is reset before each reward's Give is called.
                var data = _provider.LevelProvider.BuildLevelData();
                if (data != null)
                {
                    RewardScreen.ResetData();
                    for (int i = 0; i < data.RewardsCount; i++)
                    {
                        var reward = data.GetReward(i);
                        reward.Give();
                    }
                }
            }
            else if (_cache != null)
            {
                _cache.Clear();
            }
        }

        /// <summary>
        /// Wraps a save name and data as a world node so the party progression can clear it.
        /// IsFree, IsInitial and IsLevel are never set here and stay false.
        /// </summary>
        public class CacheLevel : IWorldNode
        {
            public CacheLevel(string saveName, object data){SaveName = saveName; Data = data;}

            public bool IsFree{ get; private set; }
            public bool IsInitial { get; private set; }
            public bool IsLevel { get; private set; }
            public string SaveName { get; private set; }
            public object Data { get; private set; }

            public void Clear()
            {
                var party = PartyManager.Party;
                var progression = party.Progression;
                progression.Clear(this);
            }

        }
    }


    const string LEVELS_PATH = "Data/Levels/";
    private static WorldLevelProvider _chosen;
    private static IWorldLevel _activeWorld;


    /// <summary>
    /// Loads a prefab from Resources under Data/Levels/. It returns false if the prefab or its
    /// LevelInstance component is missing.
    /// </summary>
    public static bool Choose(string levelPrefabName)
    {
        var go = Resources.Load<GameObject>(LEVELS_PATH + levelPrefabName);
        return Choose(go);
    }

    public static bool Choose(GameObject prefab)
    {
        bool ok = prefab != null;
        if (ok)
        {
            var level = prefab.GetComponent<LevelInstance>();
            ok = level != null;
            if (ok)
                Choose(null, level);
        }
        return ok;

    }

    public static void Choose(ILevelProvider level, int valhallaRank)
    {
        Choose(new WorldLevelProvider(level, valhallaRank));
    }

    public static void Choose(ILevelProvider level)
    {
        Choose(null, level);
    }

    public static void Choose(IWorldNode node, ILevelProvider level)
    {
        Choose(new WorldLevelProvider(node, level));
    }

    /// <summary>
    /// Only records the choice; nothing is built until RequestChosen.
    /// </summary>
    static void Choose(WorldLevelProvider world)
    {
        _chosen = world;
    }

    static ILevelData RequestDefaultData()
    {
        return new LevelCapsule();
    }

    static void Prepare(IWorldLevel world)
    {
        // Starting makes this world the active one, and logs an error if a different world was
        // already active.
        world.Level.Events.OnStart.Register(delegate
        {
            Debug.LogWarning("Start" + world.GetHashCode());
            if (_activeWorld != null && _activeWorld != world)
                Debug.LogError("You are starting a level with another level already active!");
            _activeWorld = world;
        });

        world.Level.Events.OnFinish.Register(delegate
        {
            Debug.LogWarning("Finish" + world.GetHashCode());
            if (_activeWorld != world)
                Debug.LogError("Level finished is not the active");
        });

        // Rewards or cache clearing happen only if this world is still active at completion. A
        // world replaced by a later start does nothing here.
        world.Level.Events.OnComplete.Register(delegate
        {
            Debug.LogWarning("Complete" + world.GetHashCode());
            Debug.LogWarning("Level finished _activeWorld:" + (_activeWorld == world));
            if (_activeWorld == world)
                world.FinishLevel();
        });
    }

    public static IWorldLevel RequestChosen()
    {
        // Data is rebuilt on every call. _chosen is kept, so repeated requests replay the same
        // choice.
        var dataB = _chosen == null ? RequestDefaultData() : _chosen.LevelProvider.BuildLevelData();
        var levelB = new Level(dataB);

        var worldB = new WorldLevel(levelB, _chosen);
        Prepare(worldB);


        return worldB;
    }
}
