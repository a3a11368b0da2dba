/// <summary>
/// Holds a single integer hash behind a plain read-write property, with no validation.
/// </summary>
public class VikingDataReference
{
    private int _hash;
    
    public VikingDataReference()
    {
    }

    public int Hash
    {
        get
        {
            return _hash;
        }
        set
        {
            _hash = value;
        }
    }
}
