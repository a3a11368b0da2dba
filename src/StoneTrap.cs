/// <summary>
/// ArrowTrap subclass with no members of its own.
/// </summary>
public class StoneTrap : ArrowTrap {
    public StoneTrap()
    : base() {
    }
}
