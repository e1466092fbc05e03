// Stand-in for the BepInEx 5 mod loader, which no registry serves: the plug-in attribute, a
// plug-in that registers itself as the loader registers it, a console log and a config file.
using System.Globalization;
using System.Reflection;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
	[AttributeUsage(AttributeTargets.Class)]
	public class BepInPlugin : Attribute
	{
		public readonly string GUID;
		public readonly string Name;

		public BepInPlugin(string GUID, string Name, string Version)
		{
			this.GUID = GUID;
			this.Name = Name;
		}
	}

	public class PluginInfo
	{
		public BaseUnityPlugin Instance;
	}

	public class BaseUnityPlugin : MonoBehaviour
	{
		protected ManualLogSource Logger { get; }
		public ConfigFile Config { get; }

		// Ready before Awake, as the loader has them: the log under the plug-in's name, the
		// config file at BepInEx/config/<GUID>.cfg under the program's own folder.
		protected BaseUnityPlugin()
		{
			BepInPlugin info = GetType().GetCustomAttribute<BepInPlugin>();
			Logger = new ManualLogSource(info.Name);
			Config = new ConfigFile(Path.Combine(AppContext.BaseDirectory, "BepInEx", "config", info.GUID + ".cfg"));
			Chainloader.PluginInfos[info.GUID] = new PluginInfo { Instance = this };
		}
	}
}

namespace BepInEx.Bootstrap
{
	public static class Chainloader
	{
		// The loaded plug-ins by GUID.
		public static readonly Dictionary<string, PluginInfo> PluginInfos = new Dictionary<string, PluginInfo>();
	}
}

namespace BepInEx.Logging
{
	public class ManualLogSource
	{
		private readonly string source;

		public ManualLogSource(string source)
		{
			this.source = source;
		}

		public void LogInfo(object data)
		{
			Console.WriteLine("[Info   :" + source + "] " + data);
		}
	}
}

namespace BepInEx.Configuration
{
	public sealed record ConfigDefinition(string Section, string Key);

	public abstract class ConfigEntryBase
	{
		internal string Description;
		public abstract object BoxedValue { get; }
	}

	public sealed class ConfigEntry<T> : ConfigEntryBase
	{
		public T Value { get; set; }
		public override object BoxedValue => Value;
	}

	// The file's `[Section]` and `Key = Value` lines; `#` starts a comment.
	public class ConfigFile
	{
		private readonly string path;
		private readonly Dictionary<ConfigDefinition, ConfigEntryBase> entries = new Dictionary<ConfigDefinition, ConfigEntryBase>();

		// Values the file holds that no Bind has claimed yet.
		private Dictionary<ConfigDefinition, string> OrphanedEntries { get; } = new Dictionary<ConfigDefinition, string>();

		public ConfigFile(string path)
		{
			this.path = path;
			string section = "";
			foreach (string raw in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
			{
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (line.StartsWith("[") && line.EndsWith("]"))
				{
					section = line.Substring(1, line.Length - 2).Trim();
				}
				else if (!line.StartsWith("#") && eq > 0)
				{
					OrphanedEntries[new ConfigDefinition(section, line.Substring(0, eq).Trim())] = line.Substring(eq + 1).Trim();
				}
			}
		}

		// The file's value for the key when it holds one, else the default; saved at once.
		public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
		{
			ConfigDefinition def = new ConfigDefinition(section, key);
			ConfigEntry<T> entry = new ConfigEntry<T> { Value = defaultValue, Description = description };
			if (OrphanedEntries.Remove(def, out string text))
			{
				entry.Value = (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
			}
			entries[def] = entry;
			Save();
			return entry;
		}

		// The bound entries, then the orphans still left, by section.
		public void Save()
		{
			IEnumerable<(ConfigDefinition def, string text)> lines = entries.Select(e => (e.Key, "## " + e.Value.Description + "\n" + e.Key.Key + " = " + Text(e.Value.BoxedValue)))
				.Concat(OrphanedEntries.Select(o => (o.Key, o.Key.Key + " = " + o.Value)));
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllLines(path, lines.GroupBy(l => l.def.Section).Select(g => "[" + g.Key + "]\n" + string.Join("\n", g.Select(l => l.text)) + "\n"));
		}

		private static string Text(object value)
		{
			string text = Convert.ToString(value, CultureInfo.InvariantCulture);
			return value is bool ? text.ToLowerInvariant() : text;
		}
	}
}
