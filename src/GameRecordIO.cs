/*
 * Saves, loads and deletes game records as UTF-8 JSON files, one per record number, under the
 * Records folder of Application.persistentDataPath. Every path comes from RecordPath, so record 3
 * is stored at <persistentDataPath>/Records/record3.txt.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.IO;

public class GameRecordIO : MonoBehaviour
{
    public static bool ExistRecord(int recordNumber)
    {
        string path = RecordPath(recordNumber);
        return File.Exists(path);
    }

    public static GameRecord LoadRecord(int recordNumber)
    {
        string path = RecordPath(recordNumber);
        // ReadAllText throws when the file is missing, so callers check ExistRecord first.
        string json = File.ReadAllText(path, System.Text.Encoding.UTF8);
        GameRecord record = JsonConvert.DeserializeObject<GameRecord>(json);
        // The number comes from the file name and overwrites whatever the JSON held.
        record.recordNumber = recordNumber;
        return record;
    }

    public static void DeleteRecord(int recordNumber)
    {
        if(ExistRecord(recordNumber) == false)
        {
            return;
        }
        string path = RecordPath(recordNumber);
        File.Delete(path);
    }

    public static void SaveRecord(GameRecord record, int recordNumber)
    {
        // The folder is created on the first save, and WriteAllText then replaces any existing
        // record with the same number.
        if(Directory.Exists(RecordDirectoryPath()) == false)
        {
            Directory.CreateDirectory(RecordDirectoryPath());
        }

        string path = RecordPath(recordNumber);
        string json = JsonConvert.SerializeObject(record);
        File.WriteAllText(path, json, System.Text.Encoding.UTF8);
        SetNoBackupFlag(path);
    }

    static void SetNoBackupFlag(string path)
    {
    }

    public static string AssetBasePath()
    {
        return Application.persistentDataPath;
    }
    public static string RecordDirectoryPath()
    {
        return AssetBasePath() + "/Records";
    }
    public static string RecordPath(int recordNumber)
    {
        return AssetBasePath() + "/Records/record" + recordNumber + ".txt";
    }
}
