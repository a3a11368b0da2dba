/// <summary>
/// Stores and loads objects of any type by path. Because LoadOrNew requires a parameterless
/// constructor, it can build a new instance instead of loading one. Delete, DeleteDir and DeleteAll
/// remove a single file, a directory, or all stored data.
/// </summary>
public interface IPersistencyAdapter
{
    void Save<T>(string path, T obj);

    T Load<T>(string path);
    T LoadOrNew<T>(string path) where T : new();
    bool Exists(string path);

	/// <summary>
	/// Delete the specified filePath.
	/// </summary>
	/// <param name="filePath">File path.</param>
	void Delete(string filePath);

	/// <summary>
	/// Deletes a directory and, if specified, all of its subdirectories and
	/// all its files and directories.
	/// </summary>
	/// <param name="path"></param>
	/// <param name="recursive"></param>
	void DeleteDir(string path, bool recursive);

	/// <summary>
	/// Deletes the entire data storage directory.
	/// </summary>
	void DeleteAll();
}
