/*
 * Chooses the inspector-assigned level on Awake and chooses it again whenever the field changes,
 * which is checked every frame.
 */
using UnityEngine;

public class LevelForge : MonoBehaviour {

	[SerializeField]
	LevelInstance _level;

	LevelInstance _lastSetted;

	void Awake()
	{
		Debug.Log("Set " + (_level != null ? _level.name : "null"));
		if (_level != null)
			Set(_level);
	}

	void Set(LevelInstance level)
	{
		LevelManager.Choose(null, _level);
		_lastSetted = _level;
	}
	
	void Update () 
	{
		if (_level != _lastSetted)
			Set(_level);
	}
}
