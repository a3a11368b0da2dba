/*
 * Defines what a scenario instance exposes, and a static manager that tracks the active scenario.
 * All loads scenario prefabs from Resources on first read. Current returns the active scenario, or
 * a no-op NullGameScenario when there is none. SetScenario destroys existing scenario objects
 * before cloning the chosen prefab, and the manager also starts and stops looping music.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IGameScenarioInstance
{
	/// <summary>
	/// Should be called when the KnownPart changes.
	/// </summary>
	/// <param name="currentPart">Current known part.</param>
	void UpdatePart(ILevelPart currentPart);

	IBoardGuideLines Guide{ get; }
	
	void RequestFlag(string flag, object obj);
	void IgnoreFlag(string flag, object obj);
	
	void RandomizeFlags(IChancesCollection chances);
	
	void ClearFlags();
	
	Vector3 MinOffset{ get; }
	
	Vector3 MinSize{ get; }
	
	Vector3 MaxOffset{ get; }
	
	Vector3 MaxSize{ get; }
}

public static class GameScenarioManager {
	private const string SCENARIOS_PATH = "Data/GameScenario";
	private static GameScenarioDefinition _instanced = null;
	private static GameScenarioDefinition _cached = null;
	private static List<GameScenarioDefinition> _scenarios = null;
	private static readonly IGameScenarioInstance _nullScenario = new NullGameScenario();

	/// <summary>
	/// This only drops the list. The next read of All reloads it from Resources.
	/// </summary>
	public static void LoadResources() {
		_scenarios = null;
	}

	public static void ForceLoadResources() {
		LoadResources();
		ReloadResources();
	}
	
	private static void ReloadResources() {
		_scenarios = new List<GameScenarioDefinition>(Resources.LoadAll<GameScenarioDefinition>(SCENARIOS_PATH));
	}
	
	public static List<GameScenarioDefinition> All {
		get {
			if(_scenarios == null) {
				ReloadResources();
			}
			return _scenarios;
		}
	}
	
	/// <summary>
	/// On first use this asks the Singleton for a scene instance. If that is also null, callers get
	/// the shared null scenario and need no null checks, and the lookup repeats on the next call.
	/// </summary>
	public static IGameScenarioInstance Current {
		get {
			if(_cached == null) {
				_cached = Singleton<GameScenarioDefinition>.Instance;
			}
			return _cached ?? _nullScenario;
		}
	}

	public static void StartMusic(EMusicTheme music) { 
		IntroloopAudio audio = MusicCollection.GetMusic(music);
		Debug.Log ("Start Music " + music + " file: " + (audio != null ? audio.name : "NULL"));

		if (audio != null) {
			IntroLoopPlayManager.Play(audio);
		}
	}

	public static void StopMusic() {
		IntroLoopPlayManager.Stop();
	}

	/// <summary>
	/// The request is compared with the prefab last instantiated, not with its clone, so passing
	/// the same prefab again does nothing. The very first call always instantiates. Every
	/// GameScenarioDefinition in the scene is then destroyed before the new clone is cached.
	/// </summary>
	public static void SetScenario(GameScenarioDefinition senario) {
		if(_cached != null) {
			if(senario == _instanced) return; // not changed.
			GameObject.Destroy(_cached.gameObject); // destroy the old object!
		}

		foreach(GameScenarioDefinition obj in GameObject.FindObjectsOfType(typeof(GameScenarioDefinition)) as GameScenarioDefinition[]) {
			if(obj != null) {
				GameObject.Destroy(obj.gameObject);
			}
		}

		_instanced = senario;
		GameScenarioDefinition _loaded = GameObject.Instantiate(_instanced) as GameScenarioDefinition; // the new object is instatiated.

		_cached = _loaded.GetComponent<GameScenarioDefinition>(); // cache it
	}

	
	/// <summary>
	/// No-op scenario: flag calls do nothing, and bounds are zero offset with unit size. Its guide
	/// lays cells on a 0.2-unit grid from the origin, so cell (3,2) maps to (0.6,0.4,0).
	/// </summary>
	public class NullGameScenario : IGameScenarioInstance {
		public class NullBoardGuideLines : IBoardGuideLines
		{
			public void AddExitSemaphore (int id, string boolName, object requester) { }
			
			public void RemoveExitSemaphore (int id, string boolName, object requester) { }

			public Transform Transform { get {return null;} }
			
			public Vector3 GetInitialPosition(int lane) { return Vector3.zero + Vector3.up * lane * 0.2f; }
			
			public Vector3 RealCellPosition(int x, int y) { return GetInitialPosition(y) + Vector3.right * x * 0.2f; }
			
			public Vector3 CellPosition(PiecePosition pos) { return RealCellPosition(pos.X, pos.Y); }
			
			public float GetLaneScale(int lane) { return 1.0f; }
			
			public void SetLaneScale(PieceView p) { }
			
			public int RealY(int y) { return y; }
		}
		
		private NullBoardGuideLines _nullGuide = new NullBoardGuideLines();
		public IBoardGuideLines Guide { get { return _nullGuide; } }

		public void RequestFlag (string flag, object obj) { }

		public void IgnoreFlag (string flag, object obj) { }

		public void RandomizeFlags (IChancesCollection chances) { }

		public void ClearFlags () { }

		public void UpdatePart (ILevelPart currentPart) { }

		public Vector3 MinOffset { get { return Vector3.zero; } }

		public Vector3 MinSize { get { return Vector3.one; } }

		public Vector3 MaxOffset { get { return Vector3.zero; } }

		public Vector3 MaxSize { get { return Vector3.one; } }
	}
}
