/*
 * Walks Compat's flags through one sequence. Rounds becomes true once the rounds plug-in registers
 * and either Armed or Active is set, RoundsMatch needs Active and no menu, CardScreen follows card
 * picking, and a bot is known by its device type.
 */
using InControl;
using SFQoL;
using StickRounds;
using UnityEngine;
using Xunit;

namespace CrownColors.Tests
{
	public class CompatTests : World
	{
		// Compat keeps what it found in static fields, so the cases run in this order.
		[Fact]
		public void FlagsFollowTheRoundsPluginLoadedAfterAnEarlyMissAndBotsAreKnownByName()
		{
			Engine.Step(1f);
			Assert.False(Compat.Rounds);
			Assert.False(Compat.RoundsMatch);
			Assert.False(Compat.CardScreen);

			// The plug-in registers only after a step has already run with it absent, so a miss
			// found early must not stick.
			new GameObject("StickRounds").AddComponent<StickRounds.Plugin>();
			RoundsMode.Armed = true;
			Assert.True(Compat.Rounds);
			Assert.False(Compat.RoundsMatch);
			RoundsMode.Armed = false;
			RoundsMode.Active = true;
			Assert.True(Compat.Rounds);
			Assert.True(Compat.RoundsMatch);
			GameManager.stillInMenu = true;
			Assert.False(Compat.RoundsMatch);
			CardPick.Picking = true;
			Assert.True(Compat.CardScreen);

			Assert.True(Compat.IsBotDevice(new BotDevice()));
			Assert.False(Compat.IsBotDevice(new InputDevice()));
			Assert.False(Compat.IsBotDevice(null));
		}
	}
}
