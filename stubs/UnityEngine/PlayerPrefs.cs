// Stand-in for Unity's PlayerPrefs: int and string values, which Save writes to the file
// PlayerPrefs.txt in the working folder and the next run reads back.
namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static readonly Dictionary<string, object> values = Load();

        static Dictionary<string, object> Load()
        {
            Dictionary<string, object> loaded = new Dictionary<string, object>();
            if (File.Exists(FileName))
                foreach (string line in File.ReadAllLines(FileName))
                {
                    string[] parts = line.Split('\t');
                    string value = Uri.UnescapeDataString(parts[2]);
                    loaded[Uri.UnescapeDataString(parts[1])] = parts[0] == "int" ? int.Parse(value) : value;
                }
            return loaded;
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static void SetString(string key, string value) => values[key] = value;

        public static void DeleteAll() => values.Clear();

        /// <summary>
        /// Only Save writes the file here, while Unity also writes preferences to disk on its own
        /// when the application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(FileName, values.Select(pair =>
            (pair.Value is int ? "int" : "string") + "\t" + Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value.ToString())));
    }
}
