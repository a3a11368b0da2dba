/*
 * Component on a text mesh that holds a format string; its Update is empty.
 */
using UnityEngine;

public class CLevelUILabelSetter : AttachedComponent<tk2dTextMesh>
{
    string m_stringFormat = "WorldLevel< - {0}";

    void Update()
    {
    }
}
