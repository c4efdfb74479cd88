/*
 * The save files' format: UTF-8 JSON written and read through JsonUtility.
 */
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Pairs a pretty-printed UTF-8 JSON writer with one reader per save type. Each Fetch_Resolved_
/// method decodes UTF-8 and lets JsonUtility fill that type's serializable fields.
/// </summary>
public static class JsonMessagePack
{
    public static bool FileExists(string _path)
    {
        return File.Exists(_path);
    }

    /// <summary>
    /// Reads the whole file at once; File.ReadAllBytes throws on a missing path, which FileExists
    /// can check first.
    /// </summary>
    public static byte[] Fetch_FileBinary(string _path)
    {
        return File.ReadAllBytes(_path);
    }

    public static byte[] ToJson(object _obj)
    {
        return Encoding.UTF8.GetBytes(JsonUtility.ToJson(_obj, true));
    }

    public static CharacterFile Fetch_Resolved_CharacterFile(byte[] _data)
    {
        return JsonUtility.FromJson<CharacterFile>(Encoding.UTF8.GetString(_data));
    }

    public static ItemStorage_Profile Fetch_Resolved_ItemStorageFile(byte[] _data)
    {
        return JsonUtility.FromJson<ItemStorage_Profile>(Encoding.UTF8.GetString(_data));
    }

    public static ServerHostSettings_Profile Fetch_Resolved_HostSettingsFile(byte[] _data)
    {
        return JsonUtility.FromJson<ServerHostSettings_Profile>(Encoding.UTF8.GetString(_data));
    }

    public static Tutorial_Profile Fetch_Resolved_TutorialFile(byte[] _data)
    {
        return JsonUtility.FromJson<Tutorial_Profile>(Encoding.UTF8.GetString(_data));
    }
}
