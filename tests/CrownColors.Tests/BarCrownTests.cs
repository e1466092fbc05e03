using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CrownColors.Tests
{
	public class BarCrownTests : World
	{
		private static void MoveTo(Image crown, float x) => crown.rectTransform.anchoredPosition = new Vector2(x, 40f);

		[Fact]
		public void TheBarCrownTakesTheColourOfTheNearestSlotsNumberAndKeepsItsAlpha()
		{
			Load();
			Image crown = Match.Bar(true);
			MoveTo(crown, -150f);
			Engine.Step(1f);
			// -150 is nearer slot P1 at -200 than P2 at 200, so the crown turns player 1's red
			// with the bar crown's own 0.8 alpha.
			Assert.Equal(new Color(0.9f, 0.1f, 0.1f, 0.8f), crown.color);
			MoveTo(crown, 150f);
			Engine.Step(1f);
			Assert.Equal(new Color(0.1f, 0.4f, 1f, 0.8f), crown.color);
		}

		[Fact]
		public void AHiddenCrownAndTheSettingOffLeaveTheColour()
		{
			Load();
			Image crown = Match.Bar(true);
			Color yellow = crown.color;
			crown.enabled = false;
			Engine.Step(1f);
			Assert.Equal(yellow, crown.color);
			crown.enabled = true;
			Plugin.ScoreBarCrown.Value = false;
			Engine.Step(1f);
			Assert.Equal(yellow, crown.color);
		}

		[Fact]
		public void SlotsWithoutANumberLeaveTheColour()
		{
			Load();
			Image crown = Match.Bar(false);
			Color yellow = crown.color;
			Engine.Step(1f);
			Assert.Equal(yellow, crown.color);
		}
	}
}
