/// <summary>
/// A modifier that exposes the blue backpack balance data.
/// </summary>
public interface IBlueBackpackModifier:IModifier {
    IBlueBackpackBalance Balance {
        get;
    }
}
