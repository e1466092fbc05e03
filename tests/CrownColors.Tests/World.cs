using CrownColors;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CrownColors.Tests
{
	// The stand-in world is one static world, so tests run one at a time and each leaves it empty.
	public abstract class World : IDisposable
	{
		protected static readonly string ConfigPath = Path.Combine(AppContext.BaseDirectory, "BepInEx", "config", Plugin.Guid + ".cfg");

		// Loads the plug-in as the loader does, over a config file holding this text (none for null).
		protected static Plugin Load(string cfg = null)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(ConfigPath));
			File.Delete(ConfigPath);
			if (cfg != null)
			{
				File.WriteAllText(ConfigPath, cfg);
			}
			return new GameObject("BepInEx_Manager").AddComponent<Plugin>();
		}

		public void Dispose() => Engine.Reset();
	}
}
