/// <summary>
/// Interface that declares no members; implementers need nothing.
/// </summary>
public interface IShipUpgrade
{
}
