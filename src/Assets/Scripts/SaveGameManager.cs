/*
 * Writes and reads save games as XML files in Unity's persistent data folder. Objects are
 * serialized by their runtime type.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public static class SaveGameManager
{
    public static void WriteSaveGame(ISaveGame _saveGame, string _fileName)
    {
        XmlSerializer serializer = new XmlSerializer(_saveGame.GetType());
        // StreamWriter replaces an existing file. A failure while writing is not caught here and
        // reaches the caller.
        using (StreamWriter writer = new StreamWriter(GetPath(_fileName)))
        {
            serializer.Serialize(writer, _saveGame);
        }
        Debug.Log("savegame written: " + _fileName);
    }

    // null when the file is missing or can't be read
    public static ISaveGame LoadSaveGame(string _fileName, Type _type)
    {
        try
        {
            using (StreamReader reader = new StreamReader(GetPath(_fileName)))
            {
                // The type passed in must match the type that was written, otherwise deserializing
                // throws and the method returns null.
                return (ISaveGame)new XmlSerializer(_type).Deserialize(reader);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("cannot load savegame " + _fileName + ": " + e.Message);
            return null;
        }
    }

    public static bool DoesFileExist(string _fileName)
    {
        return File.Exists(GetPath(_fileName));
    }

    public static void DeleteSaveGame(string _fileName)
    {
        // File.Delete does nothing when the file is missing.
        File.Delete(GetPath(_fileName));
    }

    private static string GetPath(string _fileName)
    {
        return Path.Combine(Application.persistentDataPath, _fileName);
    }
}
