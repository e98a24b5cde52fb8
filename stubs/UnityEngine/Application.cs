// Stand-in for the Unity engine's services (Application, Time, Debug, Random, PlayerPrefs and the
// yield instructions), as the game calls them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        // Scenes switch at the next frame.
        public static void LoadLevel(int index) => PlayerLoop.pending = index;

        public static AsyncOperation LoadLevelAsync(int index)
        {
            LoadLevel(index);
            return PlayerLoop.loading = new AsyncOperation();
        }

        /// <summary>
        /// In this stub, OpenURL only prints the address; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void Quit() => PlayerLoop.quit = true;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => PlayerLoop.step * timeScale;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    /// <summary>
    /// Keys live in PlayerPrefs.txt in the working directory, so progress survives a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        public const string path = "PlayerPrefs.txt";
        static readonly Dictionary<string, string> keys = new Dictionary<string, string>();

        internal static void Load()
        {
            keys.Clear();
            foreach (string[] pair in File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')) : new string[0][])
            {
                keys[pair[0]] = pair[1];
            }
        }

        public static bool HasKey(string key) => keys.ContainsKey(key);
        public static int GetInt(string key) => keys.TryGetValue(key, out string value) ? int.Parse(value) : 0;
        public static float GetFloat(string key) => keys.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : 0;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// In this stub, each set rewrites the whole file at once, whereas Unity keeps changes in
        /// memory until PlayerPrefs.Save or quitting.
        /// </summary>
        static void Set(string key, string value)
        {
            keys[key] = value;
            File.WriteAllLines(path, keys.Select(k => k.Key + "\t" + k.Value));
        }
    }
}
