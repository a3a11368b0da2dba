/*
 * Scene component whose scenario objects are shown or hidden by named flags. Flags are locked and
 * released through a FlagSemaphore created on first use, and its change callback rechecks every
 * ScenarioObject against the whole semaphore. RandomizeFlags clears the semaphore and locks each
 * overridable flag by chance, while lane flags are kept apart as non-overridable. Two box
 * colliders give world-space bounds, with zero offset and unit size when a collider is unset.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameScenarioDefinition : MonoBehaviour, IGameScenarioInstance {
	public static readonly string[] LANES_FLAGS = { "LANE0", "LANE1", "LANE2", "LANE3", "LANE4" };
	public static readonly string[] DEFAULT_FLAGS = {  };

	[SerializeField]
	private CBoardLineGuides _guideLines = null;
	[SerializeField]
	private List<ScenarioObject> _objects = new List<ScenarioObject>();
	[SerializeField]
	private List<ScenarioFlagWeight> _chances = new List<ScenarioFlagWeight>(); 
	[SerializeField]
	private BoxCollider2D _min = null;
	[SerializeField]
	private BoxCollider2D _max = null;
	
	private FlagSemaphore _flagsSemaphore = null;

	/// <summary>
	/// The wrapper shares the serialized list itself, so later edits to that list show up in its
	/// lookups.
	/// </summary>
	public IChancesCollection ScenarioFlags { get { return new FlagChances(_chances); } }


	public List<string> AllFlags { 
		get {
			HashSet<string> allFlags = new HashSet<string>();
			List<string> current = NonOverridableFlags;
			for(int k = 0; k<current.Count; k++) {
				allFlags.Add(current[k]); 
			}
			
			current = OverridableFlags;
			for(int k = 0; k<current.Count; k++) {
				allFlags.Add(current[k]); 
			}
			
			return new List<string>(allFlags);
		}
	}

	public List<string> NonOverridableFlags { 
		get {
			HashSet<string> allFlags = new HashSet<string>();
			for(int k = 0; k<LANES_FLAGS.Length; k++) { allFlags.Add(LANES_FLAGS[k]); }
			return new List<string>(allFlags);
		}
	}
	
	/// <summary>
	/// Collects the default flags and every flag name named by any scenario object, with the set
	/// dropping duplicates. The lane flags are removed at the end, so they never appear here even
	/// if an object names them.
	/// </summary>
	public List<string> OverridableFlags { 
		get {
			HashSet<string> allFlags = new HashSet<string>();
			
			// default
			for(int k = 0; k<DEFAULT_FLAGS.Length; k++) { allFlags.Add(DEFAULT_FLAGS[k]); }

			for(int i=0; i<_objects.Count; i++) {
				ScenarioObject obj = _objects[i];
				for(int j=0; j<obj.FlagsCount; j++) {
					FlagStateDefinition flagDef = obj.Flag(j);
					allFlags.Add(flagDef.Name);
				}
			}

			for(int k = 0; k<LANES_FLAGS.Length; k++) { allFlags.Remove(LANES_FLAGS[k]); }
			return new List<string>(allFlags);
		}
	}

	/// <summary>
	/// Collider centre in world space is the local offset times the lossy scale plus the transform
	/// position, with z fixed at 0. For example, offset (1,2), scale (2,2) and position (10,0) give
	/// (12,4,0).
	/// </summary>
	public Vector3 MinOffset { get { return (_min == null) ? Vector3.zero : new Vector3(_min.offset.x * _min.transform.lossyScale.x + _min.transform.position.x, _min.offset.y * _min.transform.lossyScale.y + _min.transform.position.y, 0); } }
	public Vector3 MinSize { get { return (_min == null) ? Vector3.one : new Vector3(_min.size.x * _min.transform.lossyScale.x, _min.size.y * _min.transform.lossyScale.y, 0); } }
	
	public Vector3 MaxOffset { get { return (_max == null) ? Vector3.zero : new Vector3(_max.offset.x * _max.transform.lossyScale.x +_max.transform.position.x, _max.offset.y * _max.transform.lossyScale.y + _max.transform.position.y, 0); } }
	public Vector3 MaxSize { get { return (_max == null) ? Vector3.one : new Vector3(_max.size.x * _max.transform.lossyScale.x, _max.size.y * _max.transform.lossyScale.y , 0); } }

	private IFlagSemaphore Semaphore {
		get {
			CheckSemaphoreValid(); // verifica se ja criou o semaforo, se nao, cria o semaforo
			return _flagsSemaphore;
		}
	}

	/// <summary>
	/// Every public flag method passes through here first, so the semaphore and its callback exist
	/// before any lock, release or clear.
	/// </summary>
	private void CheckSemaphoreValid() {
		if(_flagsSemaphore == null) {
			_flagsSemaphore = new FlagSemaphore(OnFlagStateChange);
		}
	}
	
	public IBoardGuideLines Guide { get { return _guideLines; } }
	
	/// <summary>
	/// The flag name and state arguments are ignored, and each object is rechecked against all
	/// current locks.
	/// </summary>
	public void OnFlagStateChange(string flag, bool state) {
		IFlagSemaphore semaphore = this.Semaphore;
		for(int k=0; k<_objects.Count; k++) {
			_objects[k].CheckState(semaphore);
		}
	}
	
	public void RequestFlag(string flag, object obj) { CheckSemaphoreValid(); _flagsSemaphore.Lock(flag, obj); }
	
	public void IgnoreFlag(string flag, object obj) { CheckSemaphoreValid(); _flagsSemaphore.Release(flag, obj); }
	
	public void ClearFlags() { CheckSemaphoreValid(); _flagsSemaphore.Clear(); }

	public void UpdatePart(ILevelPart currentPart) {
		_guideLines.SetPart(currentPart);
	}
	
	public void RandomizeFlags(IChancesCollection chances) {
		Semaphore.Clear();

		List<string> overri = OverridableFlags;

		for(int k = 0; k<overri.Count; k++) {
			string flag = overri[k];
			float? value = chances.GetChance(flag);
			// A flag that no chance source knows returns null, so it is always locked.
			if(value == null || K10Random.Value < value) {
				Semaphore.Lock(flag, this);
			}
		}
	}

	/// <summary>
	/// Randomizes with this scenario's own chances, then also locks every lane flag.
	/// </summary>
	public void TestRandom() {
		RandomizeFlags(this.ScenarioFlags);
		List<string> non = NonOverridableFlags;
		for(int k = 0; k<non.Count; k++) {
			Semaphore.Lock(non[k], this);	
		}
	}
	
	/// <summary>
	/// Objects are forced visible after the clear, but any later flag change reruns CheckState and
	/// can hide them again.
	/// </summary>
	public void ActivateAll() {
		Semaphore.Clear();
		
		for(int k=0; k<_objects.Count; k++) {
			_objects[k].ForceActive();
		}
	}
	
}
