/// <summary>
/// A value kept under a key of the current persistency adapter; setting null deletes it.
/// </summary>
public class PersistentValue<T> : IValueCapsule<T>
{
    private string _key;

    private PersistentValue(string key)
    {
        _key = key;
    }

    public static PersistentValue<T> At(string key)
    {
        return new PersistentValue<T>(key);
    }

    public T Get { get { return PersistencyAdapter.Current.Load<T>(_key); } }

    public T Set
    {
        set
        {
            if (value == null)
            {
                PersistencyAdapter.Current.Delete(_key);
            }
            else
            {
                PersistencyAdapter.Current.Save(_key, value);
            }
        }
    }
}
