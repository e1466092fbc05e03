// The host's part, as no loader and no game run here: loads Crown Colors as the loader does,
// then plays a First To N match on the stand-in engine the way the game would.
using CrownColors;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

new GameObject("BepInEx_Manager").AddComponent<Plugin>();
Console.WriteLine("Settings: " + Match.ConfigPath);
Controller[] players = Match.Players();
Crown crown = Match.Crown();
SpriteRenderer[] parts = crown.GetComponentsInChildren<SpriteRenderer>();
Image bar = Match.Bar(true);

// No leader yet, so the bar hides its crown.
bar.enabled = false;
Show("nobody wears the crown");
crown.crownBarrer = players[0];
bar.enabled = true;
bar.rectTransform.anchoredPosition = new Vector2(Match.SlotX[0], 40f);
Show("player 1 wears it and leads");
crown.crownBarrer = players[1];
bar.rectTransform.anchoredPosition = new Vector2(Match.SlotX[1], 40f);
Show("player 2 takes it and the lead");

void Show(string step)
{
	Engine.Step(1f);
	Console.WriteLine(step + ": worn crown " + string.Join(" ", parts.Select(p => p.color)) + "; bar crown " + bar.color);
}

// The game's objects, as the game sets them up.
public static class Match
{
	public static readonly string ConfigPath = Path.Combine(AppContext.BaseDirectory, "BepInEx", "config", Plugin.Guid + ".cfg");
	// Each player's colour: player 1's is its damage script's, player 2's its slot's.
	public static readonly Color[] Colors = { new Color(0.9f, 0.1f, 0.1f), new Color(0.1f, 0.4f, 1f, 0.9f) };
	public static readonly float[] SlotX = { -200f, 200f };

	public static GameObject Child(Transform parent, string name)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		return go;
	}

	public static Controller[] Players()
	{
		new GameObject("ControllerHandler").AddComponent<ControllerHandler>().colors = Colors.Select(c => new Material { color = c }).ToArray();
		Controller[] players = new Controller[Colors.Length];
		for (int id = 0; id < players.Length; id++)
		{
			players[id] = new GameObject("Player" + (id + 1)).AddComponent<Controller>();
			players[id].playerID = id;
			GameObject body = Child(players[id].transform, "Body");
			body.AddComponent<SpriteRenderer>();
			if (id == 0)
			{
				body.AddComponent<SetColorWhenDamaged>().startColor = Colors[0];
			}
		}
		return players;
	}

	// The crown the game hands to its holder: two gold parts of different alpha.
	public static Crown Crown()
	{
		Crown crown = new GameObject("Crown").AddComponent<Crown>();
		Child(crown.transform, "Crown").AddComponent<SpriteRenderer>().color = new Color(1f, 0.8f, 0f);
		Child(crown.transform, "Shine").AddComponent<SpriteRenderer>().color = new Color(1f, 0.8f, 0f, 0.5f);
		return crown;
	}

	// The First To N score bar: Bar/Crown beside the slots P1 and P2, each with a Number in
	// its player's colour, or none.
	public static Image Bar(bool numbers)
	{
		Transform bar = Child(new GameObject("MatchTargetBar").transform, "Bar").transform;
		for (int i = 0; i < SlotX.Length; i++)
		{
			GameObject slot = Child(bar, "P" + (i + 1));
			((RectTransform)slot.transform).anchoredPosition = new Vector2(SlotX[i], 0f);
			if (numbers)
			{
				Child(slot.transform, "Number").AddComponent<TextMeshProUGUI>().color = Colors[i];
			}
		}
		Image crown = Child(bar, "Crown").AddComponent<Image>();
		crown.color = new Color(1f, 0.92f, 0f, 0.8f);
		return crown;
	}
}
