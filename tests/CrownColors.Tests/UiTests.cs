/*
 * Checks the pack's shared UI helpers. Canvases go on the MENU layer and move onto an enabled
 * camera that renders it, with searches at most once a second. Rounded boxes use the box sprite,
 * text takes a font, and player and slot colours and hex strings are produced.
 */
using SFQoL;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CrownColors.Tests
{
	public class UiTests : World
	{
		[Fact]
		public void CanvasesMoveOntoAnEnabledMenuCameraAtMostOnceASecondAndBackToOverlay()
		{
			// No layer is named MENU yet, so the canvas falls back to layer 31.
			Assert.Equal(31, Ui.MakeCanvas("Plain", 5).gameObject.layer);
			LayerMask.names["MENU"] = 8;
			Canvas canvas = Ui.MakeCanvas("Pack", 5);
			Assert.Equal(8, canvas.gameObject.layer);
			Assert.Equal(RenderMode.ScreenSpaceOverlay, canvas.renderMode);

			// This camera's culling mask leaves out layer 8, so it never counts as the menu
			// camera.
			new GameObject("Camera_Pause").AddComponent<Camera>().cullingMask = ~(1 << 8);
			Engine.Step(1f);
			Ui.Attach(canvas);
			Assert.Equal(RenderMode.ScreenSpaceOverlay, canvas.renderMode);
			Camera menu = new GameObject("Camera_Pause").AddComponent<Camera>();
			menu.cullingMask = 1 << 8;
			// No time has passed since the search in the previous Attach, so the camera just added
			// is not looked for yet.
			Ui.Attach(canvas);
			Assert.Equal(RenderMode.ScreenSpaceOverlay, canvas.renderMode);
			// One second on, the next Attach searches again, finds the camera that renders layer
			// 8, and puts the canvas one unit in front of it.
			Engine.Step(1f);
			Ui.Attach(canvas);
			Assert.Equal(RenderMode.ScreenSpaceCamera, canvas.renderMode);
			Assert.Same(menu, canvas.worldCamera);
			Assert.Equal(1f, canvas.planeDistance);

			// Disabling the menu camera sends the canvas back to overlay at once, without waiting
			// for the one-second gap.
			menu.enabled = false;
			Ui.Attach(canvas);
			Assert.Equal(RenderMode.ScreenSpaceOverlay, canvas.renderMode);
			Ui.Attach(null);
		}

		[Fact]
		public void RoundedBoxesUseTheBoxSpriteAndTextTheWinTextsFontElseAnAntonFont()
		{
			// The sprite is found by the name box, and its non-zero border makes rounded boxes
			// sliced.
			Sprite box = new Sprite { name = "box", border = new Vector4 { x = 4f } };
			Transform screen = new GameObject("Screen").transform;
			Image rounded = Ui.Box(screen, "Rounded", Color.white, Vector2.zero, Vector2.one, true);
			Assert.Same(box, rounded.sprite);
			Assert.Equal(Image.Type.Sliced, rounded.type);
			Assert.Null(Ui.Box(screen, "Flat", Color.white, Vector2.zero, Vector2.one).sprite);
			box.border = default;
			// With the border all zero, a rounded box still gets the sprite but stays Simple.
			Assert.Equal(Image.Type.Simple, Ui.Box(screen, "Borderless", Color.white, Vector2.zero, Vector2.one, true).type);

			TMP_FontAsset game = new TMP_FontAsset { name = "Game" };
			new TMP_FontAsset { name = "Arial" };
			TMP_FontAsset anton = new TMP_FontAsset { name = "Anton SDF" };
			GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
			gm.winText = new GameObject("WinText").AddComponent<TextMeshProUGUI>();
			gm.winText.font = game;
			Assert.Same(game, Ui.Text(screen, "A", "a", 20f, Color.white, TextAlignmentOptions.Center).font);
			// The destroyed font compares equal to null, so Text picks the font named Anton SDF
			// rather than the other loaded font.
			UnityEngine.Object.Destroy(game);
			Assert.Same(anton, Ui.Text(screen, "B", "b", 20f, Color.white, TextAlignmentOptions.Center).font);
		}

		[Fact]
		public void PlayerAndSlotColoursHexAndColored()
		{
			Controller[] players = Match.Players();
			SetColorWhenDamaged damage = players[0].GetComponentInChildren<SetColorWhenDamaged>();
			damage.startColor = new Color(0.2f, 0.3f, 0.4f, 0.5f);
			// The damage script's colour is used with its alpha forced to 1.
			Assert.Equal(new Color(0.2f, 0.3f, 0.4f), Ui.PlayerColor(players[0]));
			// Cleared to all zeros, the damage colour gives way to the slot colour, as for player
			// 2, which has no damage script.
			damage.startColor = default;
			Assert.Equal(Match.Colors[0], Ui.PlayerColor(players[0]));
			Assert.Equal(Match.Colors[1], Ui.PlayerColor(players[1]));
			Assert.Equal(Color.white, Ui.PlayerColor(null));

			Assert.Equal(new Color(0.1f, 0.4f, 1f), Ui.SlotColor(1));
			// Slot 2 is past the two materials, so it gives white, and so does a null material.
			Assert.Equal(Color.white, Ui.SlotColor(2));
			ControllerHandler.Instance.colors[1] = null;
			Assert.Equal(Color.white, Ui.SlotColor(1));

			// Channels are clamped to the range 0 to 1 before being written as hex, so 0.5 gives
			// 7F, 2 gives FF and -1 gives 00.
			Assert.Equal("#7FFF00", Ui.Hex(new Color(0.5f, 2f, -1f)));
			Assert.Equal("<color=#FF0000>hi</color>", Ui.Colored("hi", new Color(1f, 0f, 0f)));
		}
	}
}
