/*
 * Component with a serialized board reference and no per-frame behaviour.
 */
using UnityEngine;


public class PiecesIconGenerator : MonoBehaviour {

    [SerializeField]
    CBoard _board;
    
    void Start()
    {
    
    }
    

    void Update()
    {
    
    }
}
