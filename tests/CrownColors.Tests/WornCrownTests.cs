/*
 * Checks that a worn crown takes its wearer's colour, that the gold comes back when nobody wears
 * it or PlayerCrown is off, and that a new crown is picked up only after a search gap. Each test
 * starts from a freshly loaded plug-in with two players and a gold crown.
 */
using UnityEngine;
using Xunit;

namespace CrownColors.Tests
{
	public class WornCrownTests : World
	{
		private readonly Controller[] players;
		private readonly Crown crown;
		private readonly Color[] gold;

		public WornCrownTests()
		{
			Load();
			players = Match.Players();
			crown = Match.Crown();
			gold = Colours(crown);
		}

		private static Color[] Colours(Crown c) => c.GetComponentsInChildren<SpriteRenderer>().Select(p => p.color).ToArray();

		/// <summary>
		/// Both parts take the colour, the first at full alpha and the second at 0.5, as the gold
		/// parts had.
		/// </summary>
		private static Color[] Tinted(Color c) => new[] { new Color(c.r, c.g, c.b, 1f), new Color(c.r, c.g, c.b, 0.5f) };

		[Fact]
		public void AWornCrownTakesTheWearersColourAndEachPartKeepsItsAlpha()
		{
			crown.crownBarrer = players[1];
			Engine.Step(1f);
			Assert.Equal(Tinted(Match.Colors[1]), Colours(crown));
		}

		[Fact]
		public void TheGoldComesBackWhenNobodyWearsItAndWhenTheSettingIsOff()
		{
			crown.crownBarrer = players[0];
			Engine.Step(1f);
			crown.crownBarrer = null;
			Engine.Step(1f);
			Assert.Equal(gold, Colours(crown));
			crown.crownBarrer = players[0];
			Engine.Step(1f);
			Plugin.PlayerCrown.Value = false;
			Engine.Step(1f);
			Assert.Equal(gold, Colours(crown));
		}

		[Fact]
		public void ADestroyedCrownIsReplacedOnceTheSearchGapHasPassed()
		{
			crown.crownBarrer = players[0];
			Engine.Step(1f);
			UnityEngine.Object.Destroy(crown.gameObject);
			Engine.Step(1f);
			Crown next = Match.Crown();
			next.crownBarrer = players[0];
			// Half a second after the last search, the new crown is not found yet, but another
			// half second is enough.
			Engine.Step(0.5f);
			Assert.Equal(gold, Colours(next));
			Engine.Step(0.5f);
			Assert.Equal(Tinted(Match.Colors[0]), Colours(next));
		}
	}
}
