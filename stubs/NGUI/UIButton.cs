// Stand-in for NGUI's UIButton: a clickable widget whose isEnabled follows its collider.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
