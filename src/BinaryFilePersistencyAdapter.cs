/*
 * Maps relative paths onto files under a base folder and reads or writes one object graph per
 * file. Save creates any missing folders and replaces the file's contents. Load and LoadOrNew fall
 * back to a default or a fresh object when the file is absent. The delete methods do nothing when
 * their target is missing.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Stores each object in its own file under the base path, serialized with a BinaryFormatter, so
/// the stored graphs must be [Serializable].
/// </summary>
public class BinaryFilePersistencyAdapter : IPersistencyAdapter
{
    private string _basePath;

    public BinaryFilePersistencyAdapter(string basePath)
    {
        _basePath = basePath;
    }

    private string FullPath(string path)
    {
        // Path.Combine keeps the second part when it is rooted, so an absolute path argument
        // replaces _basePath.
        return Path.Combine(_basePath, path);
    }

    public void Save<T>(string path, T obj)
    {
        string fullPath = FullPath(path);
        string folder = Path.GetDirectoryName(fullPath);
        // A bare file name under an empty base path gives an empty folder name, and no folder is
        // created.
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }

        BinaryFormatter formatter = new BinaryFormatter();
        // FileMode.Create truncates an existing file, so the file holds only the last object saved
        // under that path.
        using (FileStream stream = new FileStream(fullPath, FileMode.Create))
        {
            formatter.Serialize(stream, obj);
        }
    }

    public T Load<T>(string path)
    {
        string fullPath = FullPath(path);
        if (!File.Exists(fullPath))
        {
            // A missing file yields default(T), which is null for classes and zero for value
            // types.
            return default(T);
        }

        BinaryFormatter formatter = new BinaryFormatter();
        using (FileStream stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
        {
            // The cast throws InvalidCastException when the stored graph is not a T.
            return (T)formatter.Deserialize(stream);
        }
    }

    public T LoadOrNew<T>(string path) where T : new()
    {
        // Existence is checked first so that a missing file gives new T() instead of Load's
        // default.
        if (!Exists(path))
        {
            return new T();
        }
        return Load<T>(path);
    }

    public bool Exists(string path)
    {
        return File.Exists(FullPath(path));
    }

    public void Delete(string filePath)
    {
        string fullPath = FullPath(filePath);
        if (File.Exists(fullPath))
        {
            File.Delete(fullPath);
        }
    }

    public void DeleteDir(string path, bool recursive)
    {
        string fullPath = FullPath(path);
        if (Directory.Exists(fullPath))
        {
            // With recursive false, Directory.Delete throws when the folder is not empty.
            Directory.Delete(fullPath, recursive);
        }
    }

    public void DeleteAll()
    {
        if (Directory.Exists(_basePath))
        {
            // Removes the base folder and everything saved in it; a later Save recreates the
            // folders it needs.
            Directory.Delete(_basePath, true);
        }
    }
}
