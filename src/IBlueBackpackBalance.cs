/// <summary>
/// Balance data supplying a Moviments count and a Random item.
/// </summary>
public interface IBlueBackpackBalance {
    int Moviments {
        get;
    }

    IItem Random {
        get;
    }
}
