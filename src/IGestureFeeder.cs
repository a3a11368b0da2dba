/*
 * Marks a source of pointer input for the gestures; it asks nothing of its implementers.
 */
namespace Galaxy
{
    public interface IGestureFeeder
    {
    }
}
