/*
 * Writes a Highscore's two scores as JSON to a file under Application.persistentDataPath and reads
 * them back. pathEnd is appended directly, so it needs a leading separator, as in
 * "/Highscore.dat".
 */
using System.IO;
using UnityEngine;

public static class SaveLoadHighscore
{
    public static void SaveData(Highscore highscore, string pathEnd)
    {
        string path = Application.persistentDataPath + pathEnd;

        HighscoreData data = new HighscoreData(highscore);

        // Replaces the whole file on each save.
        File.WriteAllText(path, JsonUtility.ToJson(data));
    }

    /// <summary>
    /// Returns null when no file exists.
    /// </summary>
    public static HighscoreData LoadData(string pathEnd)
    {
        string path = Application.persistentDataPath + pathEnd;
        if (File.Exists(path))
        {
            return JsonUtility.FromJson<HighscoreData>(File.ReadAllText(path));
        }
        else
        {
            Debug.LogError("Error: Save file not found in " + path);
            return null;
        }
    }
}
