/*
 * Every frame, casts a ray from the mouse through the main camera and stores the hit object's
 * name, or "Null", in an Inspector field.
 */
using UnityEngine;

public class TestRaycast : MonoBehaviour {

    [SerializeField] private string _hit;

    // Update is called once per frame
    void Update() {
        var pos = Input.mousePosition;
        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit hit;
        bool v = Physics.Raycast(ray, out hit);
        _hit = v? hit.transform.name : "Null";
    }
}
