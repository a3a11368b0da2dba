/// <summary>
/// Store of components keyed by type; the parameterless Add constructs the component itself through
/// new().
/// </summary>
public interface IPieceComponentContainer
{
    T Get<T>() where T : IPieceComponent;

    bool Contains<T>() where T : IPieceComponent;

    bool Add<T>() where T : IPieceComponent, new();
    bool Add<T>(T t) where T : IPieceComponent;

    bool Remove<T>() where T : IPieceComponent;
    bool Remove<T>(T t) where T : IPieceComponent;
}
