/*
 * Stand-in for the Unity engine (not rebuilt): assets read from the Resources folder beside the
 * running program, named by their path without the file ending, and the saved preferences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public static class Resources
    {
        static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path, Type type)
        {
            var folder = Path.GetDirectoryName(Path.Combine(Folder, path));
            var file = Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            return file == null ? null : Read(file, type);
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(Folder, path);
            if (!Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder).OrderBy(f => f).Select(f => (T)Read(f, typeof(T))).ToArray();
        }

        static Object Read(string file, Type type)
        {
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileNameWithoutExtension(file);
            // Only text assets get content; a Sprite or AudioClip comes back empty, unlike Unity,
            // which loads its data.
            if (asset is TextAsset textAsset) textAsset.text = File.ReadAllText(file);
            return asset;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            // Only logs the clip's name, where Unity plays the audio.
            Debug.Log("sound: " + clip?.name);
        }

        public void Stop() => isPlaying = false;
    }

    /// <summary>Kept in a file beside the running program, so the next run reads what this one saved.</summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static string GetString(string key) => Values.GetValueOrDefault(key, "");

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Writes the whole file on every set, where Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }
}
