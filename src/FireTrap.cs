/// <summary>
/// ArrowTrap subclass with no members of its own.
/// </summary>
public class FireTrap : ArrowTrap
{
	public FireTrap() : base()
	{

	}
}
