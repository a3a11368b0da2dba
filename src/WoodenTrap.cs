/// <summary>
/// ArrowTrap subclass with no members of its own.
/// </summary>
public class WoodenTrap : ArrowTrap
{
	public WoodenTrap() : base()
	{
	}
}
