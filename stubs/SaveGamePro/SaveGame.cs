// Replacement for the Bayat SaveGamePro plug-in: each key is a JSON file in persistentDataPath.
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace BayatGames.SaveGamePro
{
    public static class SaveGame
    {
        static string PathOf(string identifier) => Path.Combine(Application.persistentDataPath, identifier + ".json");

        public static T Load<T>(string identifier)
        {
            string file = PathOf(identifier);
            return File.Exists(file) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(file)) : default;
        }

        public static void Save<T>(string identifier, T value)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(PathOf(identifier), JsonConvert.SerializeObject(value));
        }
    }
}
