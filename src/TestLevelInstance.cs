/*
 * Holds a serialized LevelInstance reference and does nothing at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestLevelInstance : MonoBehaviour {

    [SerializeField]
    private LevelInstance _level;

    // Use this for initialization
    void Start () {

        
    }

}
