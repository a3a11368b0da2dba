/*
 * Interface in the Galaxy namespace; it declares no members.
 */
namespace Galaxy
{
    public interface IGestureFeeder
    {
    }
}
