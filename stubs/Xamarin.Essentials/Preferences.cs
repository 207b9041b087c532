// Stand-in for Xamarin.Essentials' Preferences: key/value settings kept as Android keeps SharedPreferences,
// one XML file per preferences name, under the app's files folder (FilesDir/shared_prefs/<name>.xml), so
// that a later start of the app finds them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        const string DefaultName = "xamarinessentials";
        static readonly object gate = new object();

        static string PathOf(string sharedName)
        {
            var dir = Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "shared_prefs");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, (string.IsNullOrEmpty(sharedName) ? DefaultName : sharedName) + ".xml");
        }

        /// <summary>
        /// Every call reads the whole file and every change rewrites it before returning, whereas
        /// Essentials on Android goes through SharedPreferences, which keeps values in memory and
        /// writes changes later through Apply.
        /// </summary>
        static Dictionary<string, string> Load(string sharedName)
        {
            var path = PathOf(sharedName);
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return XDocument.Load(path).Root.Elements("entry")
                .ToDictionary(e => (string)e.Attribute("name"), e => (string)e.Attribute("value"));
        }

        static void Save(string sharedName, Dictionary<string, string> values)
        {
            var doc = new XDocument(new XElement("map", values.Select(kv => new XElement("entry", new XAttribute("name", kv.Key), new XAttribute("value", kv.Value)))));
            var path = PathOf(sharedName);
            doc.Save(path + ".tmp");
            if (File.Exists(path))
                File.Delete(path);
            File.Move(path + ".tmp", path);
        }

        public static bool ContainsKey(string key, string sharedName = null)
        {
            lock (gate)
                return Load(sharedName).ContainsKey(key);
        }

        public static void Remove(string key, string sharedName = null)
        {
            lock (gate)
            {
                var values = Load(sharedName);
                if (values.Remove(key))
                    Save(sharedName, values);
            }
        }

        static T GetValue<T>(string key, T defaultValue, string sharedName, Func<string, T> parse)
        {
            lock (gate)
                return Load(sharedName).TryGetValue(key, out var text) ? parse(text) : defaultValue;
        }

        static void SetValue(string key, string text, string sharedName)
        {
            lock (gate)
            {
                var values = Load(sharedName);
                if (text == null)
                    values.Remove(key);
                else
                    values[key] = text;
                Save(sharedName, values);
            }
        }

        public static string Get(string key, string defaultValue, string sharedName = null)
            => GetValue(key, defaultValue, sharedName, s => s);

        public static bool Get(string key, bool defaultValue, string sharedName = null)
            => GetValue(key, defaultValue, sharedName, bool.Parse);

        public static int Get(string key, int defaultValue, string sharedName = null)
            => GetValue(key, defaultValue, sharedName, s => int.Parse(s, CultureInfo.InvariantCulture));

        public static long Get(string key, long defaultValue, string sharedName = null)
            => GetValue(key, defaultValue, sharedName, s => long.Parse(s, CultureInfo.InvariantCulture));

        /// <summary>Setting a null string removes the key, as Essentials does.</summary>
        public static void Set(string key, string value, string sharedName = null)
            => SetValue(key, value, sharedName);

        public static void Set(string key, bool value, string sharedName = null)
            => SetValue(key, value.ToString(), sharedName);

        public static void Set(string key, int value, string sharedName = null)
            => SetValue(key, value.ToString(CultureInfo.InvariantCulture), sharedName);

        public static void Set(string key, long value, string sharedName = null)
            => SetValue(key, value.ToString(CultureInfo.InvariantCulture), sharedName);
    }
}
