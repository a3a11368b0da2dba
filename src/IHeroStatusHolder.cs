/// <summary>
/// Holds a hero status plus an isValid flag.
/// </summary>
public interface IHeroStatusHolder {
    IHeroStatus Status {
        get;
    }
    bool isValid {
        get;
    }
}
