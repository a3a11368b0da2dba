/*
 * Represents one world map act: its nodes, bounds, path and icon skins, background and music.
 * Every frame, LateUpdate first advances each path view. Then, unless a path animation is running,
 * it recomputes which nodes are reachable from the initial node and copies reachability and
 * cleared status from the party's progression onto each node. ReachBFS and Incoming do the graph
 * walk, following paths in both directions out of cleared nodes. Editor helpers rebuild the node
 * list from children, measure renderer width and recentre the content.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs in edit mode too, so Start and LateUpdate also run in the editor. Music is started only
/// while playing.
/// </summary>
[ExecuteInEditMode]
public class WorldInstance : MonoBehaviour, IWorldInstance {
	
	[SerializeField]
	private float _width;
	
	[SerializeField]
	private float _margin;
	
	[SerializeField]
	private WorldNode _initialNode;
	
	[SerializeField]
	private PathColorDefinition _pathSkin;
	
	[SerializeField]
	private WorldNodeIconDefinition _worldNodeIcons;
	
	[SerializeField]
	private int _background;
	
	[SerializeField]
	private IntroloopAudio _musicIL;
	
	[SerializeField]
	private List<WorldNode> _nodes = new List<WorldNode>();
	
	public IEnumerable<WorldNode> NodeEnumerable {
		get { return _nodes; }
	}
	
	public PathColorDefinition PathSkin {
		get { return _pathSkin; }
	}
	
	public WorldNodeIconDefinition WorldNodeIcons {
		get { return _worldNodeIcons; }
	}
	
	public string CodeName {
		get { return name; }
	}
	
	public int NodeCount {
		get { return _nodes.Count; }
	}
	
	public WorldNode Node(int i) {
		return _nodes[i];
	}
	
	public bool Contains(WorldNode node) {
		return _nodes.Contains(node);
	}
	
	public float Width {
		get { return _width; }
	}
	
	public float Margin {
		// The margin is scaled by the world's x scale, while Width is not.
		get { return _margin * transform.lossyScale.x; }
	}
	
	public WorldNode InitialNode {
		get { return _initialNode; }
	}
	
	public GameObject IconReference {
		get { return null; }
	}
	
	/// <summary>
	/// True only when every node is cleared; an empty world counts as cleared.
	/// </summary>
	public bool IsCleared {
		get {
			for (int i = _nodes.Count - 1; i >= 0; i--) {
				if (!PartyManager.Party.Progression.Cleared(_nodes[i]))
					return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Returns half the slack between the padded world width and size, never negative. Example:
	/// Width 20, Margin 2 and size 10 give a total of 24 and a result of 7, while Min gives -7.
	/// When size exceeds the total, both return 0.
	/// </summary>
	public float Max(float size) {
		float total = Width + 2 * Margin;
		return Mathf.Max((total - size) / 2F, 0);
	}


	public float Min(float size) {
		float total = Width + 2 * Margin;
		return Mathf.Min((size - total) / 2F, 0);
	}

	void Start () {
		DataGathering.NotifyEnterAct(this);
		BackgroundManager.Request(_background);
		if (Application.isPlaying) {
			IntroLoopPlayManager.Play(_musicIL);
		}
	}
	
	void LateUpdate () {
		for (int i = _nodes.Count - 1; i >= 0; i--) {
			WorldNode node = _nodes[i];
			for (int j = node.PathCount - 1; j >= 0; j--) {
				WorldPath path = node.Path(j);
				path.PathView.LateUpdateLogic();
			}
		}
		
		// Reachability is left untouched while a path animates, so node flags keep their previous
		// values until the animation ends.
		if (WorldPathView.IsAnimating || _initialNode == null)
			return;
		
		HashSet<WorldNode> reachSet = ReachBFS(_initialNode);
		
		IWorldProgression progression = PartyManager.Party.Progression;
		for (int i = _nodes.Count - 1; i >= 0; i--) {
			WorldNode node = _nodes[i];
			node.CanReach = reachSet.Contains(node);
			node.Cleared = progression.Cleared(node);
		}
	}
	
	/// <summary>
	/// Pairs with the background request made in Start.
	/// </summary>
	void OnDestroy() {
		BackgroundManager.RemoveRequest(_background);
	}

	/// <summary>
	/// Scans every path of every node, so the cost grows with the total path count. ReachBFS calls
	/// this once for each cleared node it expands.
	/// </summary>
	public List<WorldPath> Incoming(WorldNode worldNode) {
		List<WorldPath> paths = new List<WorldPath>();
		for (int j = 0; j < NodeCount; j++) {
			WorldNode node = Node(j);
			for (int k = 0; k < node.PathCount; k++) {
				WorldPath path = node.Path(k);
				if(path.Destination == worldNode)
				{
					paths.Add(path);
				}
			}
		}
		return paths;
	}

	/// <summary>
	/// Replaces the list with the active WorldNode components on this object and its children.
	/// </summary>
	public void UpdateList() {
		_nodes = new List<WorldNode>(GetComponentsInChildren<WorldNode>());
	}
	
	/// <summary>
	/// Starts from this object's x so the pivot is always inside the measured span, then widens the
	/// span to every renderer's bounds under it.
	/// </summary>
	public float CalculateWidth() {
		float min = transform.position.x;
		float max = min;
		Renderer[] rens = GetComponentsInChildren<Renderer>();
		foreach (Renderer ren in rens) {
			min = Mathf.Min(min, ren.bounds.min.x);
			max = Mathf.Max(max, ren.bounds.max.x);
		}
		return max - min;
	}
	
	/// <summary>
	/// Shifts content so the renderers' horizontal midpoint lands on this object's x. Only
	/// grandchildren are moved, by applying the world-space offset to their local x.
	/// </summary>
	public void Centralizate() {
		float min = transform.position.x;
		float max = min;
		Renderer[] rens = GetComponentsInChildren<Renderer>();
		foreach (Renderer ren in rens) {
			min = Mathf.Min(min, ren.bounds.min.x);
			max = Mathf.Max(max, ren.bounds.max.x);
		}
		
		float middle = (max + min) / 2f;
		float offset = middle - transform.position.x;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			for (int j = 0; j < child.childCount; j++)
			{
				Transform son = child.GetChild(j);
				Vector3 position = son.localPosition;
				position.x -= offset;
				son.localPosition = position;
			}
		}
	}

	/// <summary>
	/// Depth-first despite its name: the last pushed node is taken next. Every popped node counts
	/// as reached, but only cleared nodes expand, both to their path destinations and to the
	/// origins of paths into them. So an uncleared node becomes reachable when it is adjacent to a
	/// reached cleared node, but it stops the spread there.
	/// </summary>
	private HashSet<WorldNode> ReachBFS(WorldNode intitial) {
		HashSet<WorldNode> set = new HashSet<WorldNode>();
		List<WorldNode> bfsStack = new List<WorldNode>();
		bfsStack.Add(intitial);
		
		IWorldProgression progression = PartyManager.Party.Progression;
		
		while (bfsStack.Count > 0)
		{
			WorldNode current = bfsStack[bfsStack.Count - 1];
			set.Add(current);
			bfsStack.RemoveAt(bfsStack.Count - 1);
			if(!progression.Cleared(current))
				continue;
			for (int i = 0; i < current.PathCount; i++) {
				WorldPath path = current.Path(i);
				if(!set.Contains(path.Destination))
				{
					bfsStack.Add(path.Destination);
				}
			}

			List<WorldPath> paths = Incoming(current);
			for (int i = 0; i < paths.Count; i++) {
				WorldNode origin = paths[i].Origin;
				if(!set.Contains(origin))
				{
					bfsStack.Add(origin);
				}
			}
		}
		return set;
	}

	/// <summary>
	/// Green marks Width centred on the object, and red marks the margin added to each side.
	/// </summary>
	void OnDrawGizmos() {
		Vector3 min = transform.position + Vector3.left * (Width / 2f);
		Vector3 max = transform.position + Vector3.right * (Width / 2f);
		Debug.DrawLine(min, max, Color.green);
		Debug.DrawLine(min + Vector3.up, min + Vector3.down, Color.green);
		Debug.DrawLine(max + Vector3.up, max + Vector3.down, Color.green);
		
		Vector3 nmin = min + Vector3.left * Margin;
		Vector3 nmax = max + Vector3.right * Margin;
		Debug.DrawLine(min, nmin, Color.red);
		Debug.DrawLine(max, nmax, Color.red);
		Debug.DrawLine(nmin + Vector3.up, nmin + Vector3.down, Color.red);
		Debug.DrawLine(nmax + Vector3.up, nmax + Vector3.down, Color.red);
	}
}
