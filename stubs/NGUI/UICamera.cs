// Stand-in for NGUI's UICamera statics: event notification by SendMessage, the highlighted object and the UI raycast.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static bool IsHighlighted(GameObject go)
    {
        return go != null && hoveredObject == go;
    }

    public static bool Raycast(Vector3 inPos, out RaycastHit hit)
    {
        Camera cam = Camera.main;
        if (cam != null)
        {
            return Physics.Raycast(cam.ScreenPointToRay(inPos), out hit);
        }
        hit = new RaycastHit();
        return false;
    }
}
