/*
 * Holds an objective ID and a tk2d text label set in the Unity inspector.
 */
using UnityEngine;

public class ObjectiveExhibitor : MonoBehaviour
{
    [SerializeField]
    private int _objectiveID;
    
    [SerializeField]
    private tk2dTextMesh _label;

    void Start()
    {
       
    }
    
    protected void SetObjective(ICondition objective)
    {
    }
   
   }
