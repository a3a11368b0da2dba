using System.IO;
using System.Text;

/// <summary>
/// Plain text files at full paths, written and read as UTF-8 (without a byte order mark).
/// </summary>
public static class FileAdapter
{
    private static readonly Encoding UTF8 = new UTF8Encoding(false);

    public static bool Exists(string path)
    {
        return File.Exists(path);
    }

    public static void Delete(string path)
    {
        File.Delete(path);
    }

    public static void SaveHasUTF8(string path, string content)
    {
        File.WriteAllText(path, content, UTF8);
    }

    public static string ReadHasUTF8(string path)
    {
        return File.ReadAllText(path, UTF8);
    }
}
