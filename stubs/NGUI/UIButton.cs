// Stand-in for NGUI's UIButton: the component type alone, with no members.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
