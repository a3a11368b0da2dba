// Stand-in for Fungus's EventHandler: the event a Block waits for to start.
using UnityEngine;

namespace Fungus
{
    public abstract class EventHandler : MonoBehaviour
    {
    }
}
