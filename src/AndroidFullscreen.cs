/*
 * Empty component class; attaching it to an object adds no behaviour.
 */
using UnityEngine;

public class AndroidFullscreen:MonoBehaviour
{
}
