/*
 * Stores each object as indented JSON in its own file under the persistent data folder; Read gives
 * null for an absent file, which PlayerSave.Load treats as a new player.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace PlayerSaveFile
{
    /// <summary>Reads and writes JSON files in the engine's persistent data folder.</summary>
    public static class SaveFile
    {
        public static T Read<T>(string fileName) where T : class
        {
            string path = Path.Combine(Application.persistentDataPath, fileName);
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : null;
        }

        public static void Write(string fileName, object data)
        {
            // Creating the folder first lets the very first save succeed.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName), JsonConvert.SerializeObject(data, Formatting.Indented));
        }
    }
}
