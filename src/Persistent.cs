/// <summary>
/// A value kept in a file at a full path; setting null deletes the file.
/// </summary>
public class Persistent<T> : IValueCapsule<T>
{
    private static readonly IPersistencyAdapter _files = new BinaryFilePersistencyAdapter(string.Empty);

    private string _path;

    private Persistent(string path)
    {
        _path = path;
    }

    public static Persistent<T> At(string path)
    {
        return new Persistent<T>(path);
    }

    public T Get { get { return _files.Load<T>(_path); } }

    public T Set
    {
        set
        {
            if (value == null)
            {
                _files.Delete(_path);
            }
            else
            {
                _files.Save(_path, value);
            }
        }
    }
}
