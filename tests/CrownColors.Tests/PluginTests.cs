/*
 * Loads the plug-in over a file holding one kept setting, a stale key and a stale section. It then
 * checks the values read, the rewritten file, and the hidden host object that carries both crown
 * behaviours.
 */
using UnityEngine;
using Xunit;

namespace CrownColors.Tests
{
	public class PluginTests : World
	{
		[Fact]
		public void LoadKeepsTheFilesSettingDropsStaleKeysAndStartsBothCrowns()
		{
			Load("[Crowns]\nPlayerCrown = false\nOldCrown = true\n[Gone]\nKey = 1\n");

			Assert.False(Plugin.PlayerCrown.Value);
			Assert.True(Plugin.ScoreBarCrown.Value);
			string file = File.ReadAllText(Match.ConfigPath);
			Assert.Contains("PlayerCrown = false", file);
			Assert.Contains("ScoreBarCrown = true", file);
			Assert.DoesNotContain("OldCrown", file);
			Assert.DoesNotContain("Key = 1", file);
			GameObject host = Assert.Single(Resources.FindObjectsOfTypeAll<GameObject>(), g => g.name == "CrownColors");
			Assert.Equal(HideFlags.HideAndDontSave, host.hideFlags);
			Assert.NotNull(host.GetComponent<WornCrown>());
			Assert.NotNull(host.GetComponent<BarCrown>());
		}
	}
}
