/// <summary>
/// Binary file persistency rooted at the persistency folder. Current returns a settable override or
/// the shared default, and setting null or the default clears the override.
/// </summary>
public class PersistencyAdapter : BinaryFilePersistencyAdapter
{
    public PersistencyAdapter()
        : base(BASE_PATH){}

    private static string BASE_PATH = StarVikingsFileInfo.PERSISTENT_PATH;

    public static readonly IPersistencyAdapter _default = new PersistencyAdapter();
    static private IPersistencyAdapter _current;
    static public IPersistencyAdapter Current 
    { 
        get 
        { 
            return (_current != null) ? _current : _default;
        } 
        set { if (value == null || _default == value) _current = null; else _current = value; }
    }
}
