/*
 * Keeps the saveable progress of the world: per-mission stage records, learned GUI tips, acquired
 * and cleared world nodes, per-node clear counts, and integer states keyed by node or by node
 * pair. Mission records are looked up by code name and created on first lookup, so even reading
 * progress can add entries. Each clear of a node is counted, but first-clear rewards and the
 * achievement notice are given only when the name first enters the cleared list; later clears give
 * retry rewards. Reachability and clearance treat initial, free and non-level nodes specially
 * instead of relying only on the stored lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;


//World progression is a save manager that stores which stages are reach, which are cleared and stupid information saving stuff
[System.Serializable]
public class WorldProgression : IWorldProgression
{
	[Serializable]
	public class GuiTips : IGuiTips
	{
		HashSet<string> m_tipCodes = new HashSet<string>();

		public HashSet<string> TipCodes { get { return m_tipCodes; } set { m_tipCodes = value; } }

		/// <summary>
		/// Learning a tip is idempotent: NotifyLearn adds a code only once, and Tip reports whether
		/// it has been added.
		/// </summary>
		public bool Tip(string tipCode) { return m_tipCodes.Contains(tipCode); }

		public void NotifyLearn(string tipCode) { if (!Tip(tipCode)) m_tipCodes.Add(tipCode); }
	}

    #region Save Data

	[Serializable]
	public class MissionProgressionInfo : IMissionProgressionInfo
	{
		/// <summary>
		/// Starts with no stage reached or cleared (both -1) and an empty shortcut list, so
		/// IsStageReached(0) is false until stage 0 is recorded.
		/// </summary>
		public MissionProgressionInfo()
		{
			DebugReset();
            OpenShortcuts = new List<int>();
		}

		public MissionProgressionInfo(string codeName) : this()
		{
			CodeName = codeName;
		}

		#region IMissionProgressionInfo Members
		public string CodeName { get; set; }

		public int LastStageReach { get; set; }

        public int LastStageComplete { get; set; }

        public List<int> OpenShortcuts { get; set; }

		public bool IsStageReached(int stage)
		{
			return stage <= LastStageReach;
		}

		public bool IsStageCleared(int stage)
		{
			return stage <= LastStageComplete;
		}

        public bool IsShortcutOpen(int shortcutId)
        {
            return OpenShortcuts.Contains(shortcutId);
        }

		/// <summary>
		/// -1 marks "none". Stages are compared with &lt;=, so stage n counts as reached once
		/// LastStageReach is n or higher.
		/// </summary>
		public void DebugReset()
		{
			LastStageReach = -1;
			LastStageComplete = -1;
		}

		/// <summary>
		/// int.MaxValue makes every stage number count as both reached and cleared.
		/// </summary>
		public void DebugFinish()
		{
			LastStageReach = int.MaxValue;
			LastStageComplete = int.MaxValue;
		}

		#endregion

		public override string ToString()
		{
			return string.Format("[MissionProgressionInfo: CodeName={0}, LastStageReach={1}, LastStageComplete={2}, OpenShortcuts={3}]",
				CodeName, LastStageReach, LastStageComplete, OpenShortcuts);
		}

		
	}

	/// <summary>
	/// Mission records matched by CodeName; DataForSerialization exposes this same list.
	/// </summary>
	List<MissionProgressionInfo> m_data = new List<MissionProgressionInfo>();
    public List<MissionProgressionInfo> DataForSerialization { get { return m_data; } set { m_data = value; } }

    public bool IsInWorldMode { get; set; }

	//GUI: tips pattern
	GuiTips m_tips = new GuiTips();
	public GuiTips Tips { get { return m_tips; }  set { m_tips = value; } }
	IGuiTips IWorldProgression.Tips { get { return m_tips; } }

    //New level graph
    List<string> _acquiredNodes = new List<string>();
    public List<string> AcquiredNodes
    {
        get { return _acquiredNodes; }
        set { _acquiredNodes = value; }
    }


    List<string> _clearedNodes = new List<string>();
    public List<string> ClearedNodes
    {
        get { return _clearedNodes; }
        set { _clearedNodes = value; }
    }


    Dictionary<string, int> _lastState = new Dictionary<string, int>();
    /// <summary>
    /// One dictionary holds two kinds of key: a node's SaveName alone, and "origin-&gt;destination"
    /// from EncodePath for a pair of nodes.
    /// </summary>
    public Dictionary<string, int> LastStateKeys
    {
        get { return _lastState; }
        set { _lastState = value; }
    }

    Dictionary<string, int> _nodeClearance = new Dictionary<string, int>();
    public Dictionary<string, int> NodeClearance
    {
        get { return _nodeClearance; }
        set { _nodeClearance = value; }
    }
    
    #endregion

	#region ILevelProgression
	public bool IsOpen(IMission mission)
	{
		return false;
	}

    private void OnStageBegin(IMission mission, int stage)
    {
        var prog = GetMissionProgression(mission) as MissionProgressionInfo;
        // Keeps the highest stage seen, so replaying an earlier stage never lowers progress; for
        // example, LastStageReach 4 with stage 2 stays at 4.
        prog.LastStageReach = Mathf.Max(stage, prog.LastStageReach);
    }

    private void OnStageEnd(IMission mission, int stage)
    {
        var prog = GetMissionProgression(mission) as MissionProgressionInfo;
        prog.LastStageComplete = Mathf.Max(stage, prog.LastStageComplete);
    }

	public bool Cleared(IMission mission)
	{
        var mp = GetMissionProgression(mission);
        // The last stage index is StageCount - 1, so with 5 stages a mission is cleared once
        // LastStageComplete is at least 4. With StageCount 0 the index is -1, which a fresh
        // record's -1 already satisfies.
        int lastBossStage = mission.Playthrough.StageCount - 1;
		return mp.IsStageCleared(lastBossStage);
	}
	#endregion
    
    #region New Level Mode
    /// <summary>
    /// Direction matters: nodes saved as "A" and "B" give "A-&gt;B" one way and "B-&gt;A" the
    /// other.
    /// </summary>
    string EncodePath(IWorldNode o, IWorldNode d) { return o.SaveName + "->" + d.SaveName; }

    public int LastState(IWorldNode o, IWorldNode d) 
    { 
        string key = EncodePath(o, d);
        int state;
        // A missing key reads as 0 and is not added to the dictionary.
        return _lastState.TryGetValue(key, out state) ? state : 0;         
    }

    public int LastState(IWorldNode node)
    {
        string key = node.SaveName;
        int state;
        return _lastState.TryGetValue(key, out state) ? state : 0;         
    }

    public void LastSetState(IWorldNode o, IWorldNode d, int state) 
    { 
        string key = EncodePath(o, d);
        _lastState[key] = state;
    }

    public void LastSetState(IWorldNode node, int state) 
    { 
        string key = node.SaveName;

        _lastState[key] = state;
    }


    /// <summary>
    /// Searches the list linearly by code name; on a miss it creates a record and stores it, so
    /// later saves include it.
    /// </summary>
    public IMissionProgressionInfo GetMissionProgression(IMission mission)
	{
		var info = m_data.FirstOrDefault(p => p.CodeName == mission.CodeName);
		if (info == null)
		{
			info = new MissionProgressionInfo(mission.CodeName);
			m_data.Add(info);
		}
		return info;
	}

	#endregion

	#region Debug
	public override string ToString()
	{
		return string.Format(
			"[ WorldProgression: IsInWorldMode = {4}, Tips = {1}, DataForSerialization = {0}, AcquiredNodes = {2}, ClearedNodes = {3} ]", 
			Utils.Serialize(m_data), Tips,
            Utils.Serialize(_acquiredNodes), 
            Utils.Serialize(_clearedNodes),
            IsInWorldMode);
	}
	#endregion

    //A cleared node is one that given the information of the player
    //has been acquired and cleared once
    #region Node clear interface
    bool ClearNode(string name) 
    {
        // Null or empty names are ignored, so such a node is never recorded and Clear gives it no
        // rewards.
        if (name == null || name.Length == 0) 
            return false;

        int val;
        // Counts every clear, first or not; for example, the third clear of a node stores 3.
        _nodeClearance[name] = _nodeClearance.TryGetValue(name, out val) ? val + 1 : 1;
        // Returns true only when the name is newly added, which Clear uses to choose first-clear
        // rewards over retry rewards.
        if (!_clearedNodes.Contains(name))
        {
            _clearedNodes.Add(name);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void Clear(IWorldNode node)
    {
        if (node == null)
            return;

        var name = node.SaveName;

        if (ClearNode(name)) 
        {
            var level = node.Data as LevelInstance;
            if (level != null)
            {
                var sourceRewards = level.Rewards;

                // Prepare RewardScreen
                RewardScreen.ResetData();

                for (int i = 0; i < sourceRewards.Count; i++)
                {
                    IReward reward = sourceRewards[i].Build();
                    reward.Give();
                }
            }

            DataGathering.Achievements.NotifyFirstClear(node);
        }
        else
        {
            var level = node.Data as LevelInstance;
            if (level != null)
            {
                var sourceRewards = level.RetryRewards;

                // The retry path resets and gives RetryRewards in the same way, but sends no
                // achievement notice.
                RewardScreen.ResetData();
                for (int i = 0; i < sourceRewards.Count; i++)
                {
                    IReward reward = sourceRewards[i].Build();
                    reward.Give();
                }
            }
        }
    }

    public bool ClearedNode(string name) { return _clearedNodes.Contains(name); }

    /// <summary>
    /// A node that is not a level counts as cleared as soon as it can be reached; a level node
    /// needs a recorded clear.
    /// </summary>
    public bool Cleared(IWorldNode node) { return node != null && ((!node.IsLevel && CanReach(node)) || ClearedNode(node.SaveName)); }

    
    /// <summary>
    /// Removes only the cleared entry and leaves the clear count, so the next Clear takes the
    /// first-clear path again while the count keeps rising.
    /// </summary>
    public void RemoveClear(IWorldNode node) { _clearedNodes.Remove(node.SaveName); }
    #endregion
    
    #region Node acquire interface
    public void Acquire(IWorldNode node) 
    { 
        if (node == null)
            return;

        string name = node.SaveName;
        // Acquiring is idempotent; a repeat neither duplicates the name nor logs it.
        if (!_acquiredNodes.Contains(name))
        {
            _acquiredNodes.Add(name);
            Debug.Log("Aquired " + name);
        }
    }

    /// <summary>
    /// Initial and free nodes count as acquired without any stored entry, so ResetAcquire cannot
    /// take them away.
    /// </summary>
    public bool IsAcquired(IWorldNode node) { return node.IsInitial || node.IsFree || _acquiredNodes.Contains(node.SaveName); }

    public bool CanReach(IWorldNode node) { return node.IsInitial || IsAcquired(node); }

    public void ResetAcquire(IWorldNode node)
    {
        _acquiredNodes.Remove(node.SaveName);
    }
    #endregion
    //End Node interface
    
}
