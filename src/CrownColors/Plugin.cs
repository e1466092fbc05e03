using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace CrownColors
{
	[BepInPlugin(Guid, Name, Version)]
	public class Plugin : BaseUnityPlugin
	{
		public const string Guid = "stickfight.crowncolors";
		public const string Name = "Crown Colors";
		public const string Version = "1.0.0";

		internal static ManualLogSource Log;
		internal static ConfigEntry<bool> PlayerCrown;
		internal static ConfigEntry<bool> ScoreBarCrown;

		private void Awake()
		{
			Log = Logger;
		
			PlayerCrown = Config.Bind("Crowns", "PlayerCrown", true, "The game's crown is drawn in the colour of the player wearing it. Off = the game's gold crown.");
			ScoreBarCrown = Config.Bind("Crowns", "ScoreBarCrown", true, "With First To N: the crown on its score bar is drawn in the leader's colour. Off = the game's yellow crown.");
			
			// Runs after both Binds, so the two current keys are no longer orphans and only stale
			// ones are cleared.
			SFQoL.QolConfig.DropOld(Config);
			
			GameObject host = new GameObject("CrownColors");
			DontDestroyOnLoad(host);
			// Hidden and not saved, so the host cannot be destroyed along with a scene or picked
			// up by scene searches.
			host.hideFlags = HideFlags.HideAndDontSave;
			host.AddComponent<WornCrown>();
			host.AddComponent<BarCrown>();

			Logger.LogInfo(Name + " " + Version + " loaded.");
		}
	}

	// The crown a player wears, drawn in that player's colour. The game moves one crown
	// object to whoever holds the crown, so recolouring that object is the entire effect,
	// and the game's own winner logic is untouched.
	internal class WornCrown : MonoBehaviour
	{
		private Crown crown;
		private float searchAt;
		private SpriteRenderer[] parts;
		private Color[] original;
		private bool tinted;

		private void LateUpdate()
		{
			if (crown == null)
			{
				// A destroyed crown takes its renderers with it, so there is nothing left to
				// restore.
				tinted = false;
				if (Time.unscaledTime < searchAt)
				{
					return;
				}
				// The scene is searched at most once a second while no crown exists.
				searchAt = Time.unscaledTime + 1f;
				crown = FindObjectOfType<Crown>();
				if (crown == null)
				{
					return;
				}
				parts = crown.GetComponentsInChildren<SpriteRenderer>(true);
				// Colours are captured the first time the crown is found, before any tint, so
				// turning the setting off restores the game's gold.
				original = new Color[parts.Length];
				for (int i = 0; i < parts.Length; i++)
				{
					original[i] = parts[i].color;
				}
			}
			Controller owner = crown.crownBarrer;
			if (Plugin.PlayerCrown.Value && owner != null)
			{
				Color c = SFQoL.Ui.PlayerColor(owner);
				for (int i = 0; i < parts.Length; i++)
				{
					if (parts[i] != null)
					{
						// The player colour replaces only RGB; each part's original alpha is kept.
						c.a = original[i].a;
						parts[i].color = c;
					}
				}
				tinted = true;
			}
			else if (tinted)
			{
				for (int i = 0; i < parts.Length; i++)
				{
					if (parts[i] != null)
					{
						parts[i].color = original[i];
					}
				}
				tinted = false;
			}
		}
	}

	// The crown on the First To N score bar, drawn in the leader's colour. It runs after
	// the game's own scripts, so its tint is the last one applied.
	[DefaultExecutionOrder(10000)]
	internal class BarCrown : MonoBehaviour
	{
		private Image crown;
		private float searchAt;

		private void LateUpdate()
		{
			if (!Plugin.ScoreBarCrown.Value)
			{
				return;
			}
			if (crown == null)
			{
				if (Time.unscaledTime < searchAt)
				{
					return;
				}
				// Searched at most every 2 seconds, since the bar exists only in First To N.
				searchAt = Time.unscaledTime + 2f;
				GameObject bar = GameObject.Find("MatchTargetBar");
				Transform t = bar != null ? bar.transform.Find("Bar/Crown") : null;
				crown = t != null ? t.GetComponent<Image>() : null;
				if (crown == null)
				{
					return;
				}
			}
			// A hidden crown means no leader is shown, so it is left as it is.
			if (!crown.enabled)
			{
				return;
			}
			// The leader's score number sits above the crown
			TMP_Text leader = null;
			float best = float.MaxValue;
			float cx = crown.rectTransform.anchoredPosition.x;
			foreach (Transform t in crown.transform.parent)
			{
				// Score slots are the siblings whose names start with "P" and that have a Number
				// child; the closest one along x is treated as the leader.
				if (t.name.StartsWith("P"))
				{
					Transform num = t.Find("Number");
					if (num == null)
					{
						continue;
					}
					float d = Mathf.Abs(((RectTransform)t).anchoredPosition.x - cx);
					if (d < best)
					{
						best = d;
						leader = num.GetComponent<TMP_Text>();
					}
				}
			}
			if (leader == null)
			{
				return;
			}
			Color c = leader.color;
			// The game's alpha is kept so its own fades still apply.
			c.a = crown.color.a;
			crown.color = c;
		}
	}
}
