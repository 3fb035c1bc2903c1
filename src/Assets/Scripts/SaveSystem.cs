/*
 * Saves by snapshotting the current settings into a new PlayerData and overwriting player.data in
 * the persistent data folder as JSON; LoadData reads it back.
 */
using System.IO;
using UnityEngine;
public static class SaveSystem
{
    public static void SaveData()
    {
        string path = Application.persistentDataPath + "/player.data";
        PlayerData data = new PlayerData();
        string json = JsonUtility.ToJson(data);
        File.WriteAllText(path, json);
    }
    public static PlayerData LoadData()
    {
        string path = Application.persistentDataPath + "/player.data";
        if (File.Exists(path))
        {
            string json = File.ReadAllText(path);
            PlayerData data = JsonUtility.FromJson<PlayerData>(json);
            return data;
        }
        else
        {
            // A missing save file yields null, so callers must check before using the result.
            Debug.LogError("File not found: " + path);
            return null;
        }
    }
}
