// Stand-in for Fungus's GameStarted: the event handler whose Block starts when its Flowchart starts.
namespace Fungus
{
    public class GameStarted : EventHandler
    {
    }
}
