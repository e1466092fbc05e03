/*
 * Runs QolConfig's helpers on a real ConfigFile. Enabled binds a flag from the file, or true when
 * the file has none. Old and SetOld read and write values that no Bind has claimed, and DropOld
 * clears those from memory and from the file.
 */
using BepInEx.Configuration;
using SFQoL;
using Xunit;

namespace CrownColors.Tests
{
	public class QolConfigTests
	{
		[Fact]
		public void EnabledBindsOldAndSetOldReachTheOrphansAndDropOldClearsThemFromTheFile()
		{
			string path = Path.Combine(AppContext.BaseDirectory, "qolconfig.cfg");
			File.WriteAllText(path, "[Look]\nEnabled = false\nSize = 12\n");
			ConfigFile config = new ConfigFile(path);

			Assert.False(QolConfig.Enabled(config, "Look", "On or off.").Value);
			Assert.True(QolConfig.Enabled(config, "Other", "On or off.").Value);
			Assert.Equal("12", QolConfig.Old(config, "Look", "Size"));
			Assert.Null(QolConfig.Old(config, "Look", "Colour"));
			QolConfig.SetOld(config, "Look", "Colour", "red");
			Assert.Equal("red", QolConfig.Old(config, "Look", "Colour"));

			QolConfig.DropOld(config);
			Assert.Null(QolConfig.Old(config, "Look", "Size"));
			Assert.DoesNotContain("Size", File.ReadAllText(path));
			Assert.DoesNotContain("Colour", File.ReadAllText(path));
		}
	}
}
