/*
 * Shared data file extension and the persistency folder under Unity's persistent data path.
 */
using UnityEngine;


public static class StarVikingsFileInfo
{
    public const string DATA_EXTENTION = ".svd";
    public static string PERSISTENT_PATH = Application.persistentDataPath + "/Persistency/";
}
