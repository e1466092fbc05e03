using CrownColors;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CrownColors.Tests
{
	// The stand-in world is one static world, so tests run one at a time and each leaves it empty.
	public abstract class World : IDisposable
	{
		// Loads the plug-in as the loader does, over a config file holding this text (none for null).
		protected static void Load(string cfg = null)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Match.ConfigPath));
			File.Delete(Match.ConfigPath);
			if (cfg != null)
			{
				File.WriteAllText(Match.ConfigPath, cfg);
			}
			new GameObject("BepInEx_Manager").AddComponent<Plugin>();
		}

		public void Dispose() => Engine.Reset();
	}
}
