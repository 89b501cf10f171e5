// Stand-in for MelonLoader 0.5: MelonMod and MelonInfo, in-memory preferences, the logger, IniFile
// on a real ini file (parsed by the ini-parser-netstandard package), and MelonHandler.LoadMod, which
// loads a mod assembly as the loader does. An install in the game runs under the real MelonLoader.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using IniParser;
using IniParser.Model;

namespace MelonLoader
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class MelonInfoAttribute : Attribute
    {
        public Type SystemType { get; }
        public string Name { get; }

        public MelonInfoAttribute(Type type, string name, string version, string author, string downloadLink = null)
        {
            SystemType = type;
            Name = name;
        }
    }

    public abstract class MelonMod
    {
        public virtual void OnInitializeMelon() { }
    }

    public static class MelonHandler
    {
        /// <summary>
        /// As the loader does: creates the melon type that the assembly's MelonInfo names, applies
        /// the assembly's Harmony patches and calls OnInitializeMelon.
        /// </summary>
        public static MelonMod LoadMod(Assembly assembly)
        {
            MelonInfoAttribute info = assembly.GetCustomAttribute<MelonInfoAttribute>();
            var melon = (MelonMod)Activator.CreateInstance(info.SystemType, true);
            new HarmonyLib.Harmony(info.Name).PatchAll(assembly);
            melon.OnInitializeMelon();
            return melon;
        }
    }

    public static class MelonPreferences
    {
        public static MelonPreferences_Category CreateCategory(string identifier, string display_name = null)
        {
            return new MelonPreferences_Category();
        }
    }

    public class MelonPreferences_Category
    {
        public MelonPreferences_Entry<T> CreateEntry<T>(string identifier, T default_value, string display_name = null)
        {
            return new MelonPreferences_Entry<T> { Value = default_value };
        }
    }

    public class MelonPreferences_Entry<T>
    {
        public T Value { get; set; }
    }

    public static class MelonLogger
    {
        public static void Msg(ConsoleColor color, string txt)
        {
            Console.ForegroundColor = color;
            Console.WriteLine(txt);
            Console.ResetColor();
        }
    }

    /// <summary>Reads and writes one ini file; every SetString saves the file.</summary>
    public class IniFile
    {
        private readonly string path;
        private readonly FileIniDataParser parser = new FileIniDataParser();
        private readonly IniData data;

        public IniFile(string path)
        {
            this.path = path;
            data = File.Exists(path) ? parser.ReadFile(path, Encoding.UTF8) : new IniData();
        }

        public bool HasKey(string section, string key)
        {
            return data.Sections.ContainsSection(section) && data[section].ContainsKey(key);
        }

        public string GetString(string section, string key, string defaultValue = null)
        {
            return HasKey(section, key) ? data[section][key] : defaultValue;
        }

        public void SetString(string section, string key, string value)
        {
            data.Sections.AddSection(section);
            data[section][key] = value;
            string directory = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(directory);
            parser.WriteFile(path, data, Encoding.UTF8);
        }
    }
}
