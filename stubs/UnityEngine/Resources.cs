// Stand-in for the Unity engine: UnityEngine.Resources and TextAsset (text files in <app folder>/Resources).
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        /// <summary>
        /// Only .csv, .txt and .json text loads; Unity also loads sprites, prefabs and .xml or
        /// .bytes text.
        /// </summary>
        static readonly string[] extensions = { ".csv", ".txt", ".json" };

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // Text files only; null when there is none.
        public static Object Load(string path, Type type)
        {
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string ext in extensions)
            {
                string file = Path.Combine(dir, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }
}
