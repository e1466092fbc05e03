using System;
using System.Collections.Generic;
using System.Reflection;
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SFQoL
{
	// StickRounds' shared state. It lives in another plugin's assembly, so it is found by name.
	internal static class Compat
	{
		private static bool searched;
		private static FieldInfo roundsActive;
		private static PropertyInfo roundsArmed;
		private static FieldInfo cardPicking;
		private static bool cardSearched;

		private static Type RoundsType(string name)
		{
			PluginInfo info;
			if (!Chainloader.PluginInfos.TryGetValue("stickfight.stickrounds", out info) || info.Instance == null)
			{
				return null;
			}
			return info.Instance.GetType().Assembly.GetType(name);
		}

		private static void Find()
		{
			if (searched)
			{
				return;
			}
			Type t = RoundsType("StickRounds.RoundsMode");
			// Cleared while the plugin is simply not loaded yet: only after the first frame does a
			// missing type count as final, so a lookup made during start-up is retried.
			searched = t != null || Time.frameCount > 1;
			if (t == null)
			{
				return;
			}
			roundsActive = t.GetField("Active", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
			roundsArmed = t.GetProperty("Armed", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
		}

		// A mode is running. Armed covers a host between games, when Active has just been cleared.
		public static bool Rounds
		{
			get
			{
				Find();
				try
				{
					// Armed is checked first because it stays true for a host between games, when
					// Active is already false.
					if (roundsArmed != null && (bool)roundsArmed.GetValue(null, null))
					{
						return true;
					}
					if (roundsActive != null && (bool)roundsActive.GetValue(null))
					{
						return true;
					}
				}
				catch
				{
				}
				return false;
			}
		}

		// The card screen is up.
		public static bool CardScreen
		{
			get
			{
				if (!cardSearched)
				{
					Type t = RoundsType("StickRounds.CardPick");
					// Same rule as Find: a miss on the first frame is retried, a miss later is
					// final and the field stays null.
					cardSearched = t != null || Time.frameCount > 1;
					if (t != null)
					{
						cardPicking = t.GetField("Picking", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
					}
				}
				try
				{
					return cardPicking != null && (bool)cardPicking.GetValue(null);
				}
				catch
				{
					return false;
				}
			}
		}

		// An active round, for views that should only appear while one is theirs to spend
		public static bool RoundsMatch
		{
			get
			{
				Find();
				try
				{
					// Unlike Rounds, Armed alone does not count here, and being in the menu
					// overrides an Active flag.
					return roundsActive != null && (bool)roundsActive.GetValue(null) && !GameManager.stillInMenu;
				}
				catch
				{
					return false;
				}
			}
		}

		// The game's private bot input device, recognised by its type name.
		public static bool IsBotDevice(InputDevice d)
		{
			// Matched by name because the type is not public; a renamed type makes this false for
			// every device.
			return d != null && d.GetType().Name == "BotDevice";
		}
	}

	internal static class QolConfig
	{
		// A plugin's standard on/off entry, the box shown before its name in the configuration
		// manager.
		public static ConfigEntry<bool> Enabled(ConfigFile config, string section, string description)
		{
			return config.Bind(section, "Enabled", true, description);
		}

		private static Dictionary<ConfigDefinition, string> Orphans(ConfigFile config)
		{
			// OrphanedEntries is non-public, so it is read through Harmony's Traverse; null means
			// it could not be reached and every caller then does nothing.
			return Traverse.Create(config).Property("OrphanedEntries").GetValue<Dictionary<ConfigDefinition, string>>();
		}

		// The value a changed default in this version has replaced in an old file, if the file
		// still holds one.
		public static string Old(ConfigFile config, string section, string key)
		{
			Dictionary<ConfigDefinition, string> orphans = Orphans(config);
			string value;
			// Null both when the file has no such key and when the orphan table is unreachable.
			return orphans != null && orphans.TryGetValue(new ConfigDefinition(section, key), out value) ? value : null;
		}

		public static void SetOld(ConfigFile config, string section, string key, string value)
		{
			Dictionary<ConfigDefinition, string> orphans = Orphans(config);
			if (orphans != null)
			{
				orphans[new ConfigDefinition(section, key)] = value;
			}
		}

		// Old keys this version renames are dropped rather than left to show as orphans.
		public static void DropOld(ConfigFile config)
		{
			Dictionary<ConfigDefinition, string> orphans = Orphans(config);
			// Returning early avoids rewriting the file when nothing would change.
			if (orphans == null || orphans.Count == 0)
			{
				return;
			}
			// Every orphan is dropped, not just renamed keys, and the file is saved at once so
			// they do not come back on the next load.
			orphans.Clear();
			config.Save();
		}
	}

	// The shared look of this pack's own screens, built to match the game's round HUD.
	internal static class Ui
	{
		private static TMP_FontAsset font;
		private static Sprite box;
		private static bool boxSearched;
		private static Camera menuCam;
		private static float menuCamSearchAt;

		public static TMP_FontAsset Font
		{
			get
			{
				// A null result is not cached, so each read retries until the game's win text or
				// an Anton font asset has loaded.
				if (font == null)
				{
					GameManager gm = GameManager.Instance;
					if (gm != null && gm.winText != null)
					{
						font = gm.winText.font;
					}
					if (font == null)
					{
						foreach (TMP_FontAsset f in Resources.FindObjectsOfTypeAll<TMP_FontAsset>())
						{
							if (f.name.StartsWith("Anton"))
							{
								font = f;
								break;
							}
						}
					}
				}
				return font;
			}
		}

		public static Sprite BoxSprite
		{
			get
			{
				// Searched once only, unlike Font: if no sprite named "box" exists on the first
				// read, rounded boxes stay flat for the rest of the session.
				if (box == null && !boxSearched)
				{
					boxSearched = true;
					foreach (Sprite s in Resources.FindObjectsOfTypeAll<Sprite>())
					{
						if (s.name == "box")
						{
							box = s;
							break;
						}
					}
				}
				return box;
			}
		}

		// The game frames its menus with a second camera over its own plane.
		public static int MenuLayer
		{
			get
			{
				int layer = LayerMask.NameToLayer("MENU");
				// Falls back to layer 31 when no layer is named MENU.
				return layer >= 0 ? layer : 31;
			}
		}

		// Screen space while none of the game's menus are up, the game's own camera while one
		// is. The switch is a couple of assignments behind a once-a-second search, so it
		// is safe to run every time a canvas is seen.
		public static void Attach(Canvas c)
		{
			if (c == null)
			{
				return;
			}
			// A camera that is found but later disabled triggers a fresh search, still at most
			// once a second.
			if (menuCam == null || !menuCam.isActiveAndEnabled)
			{
				if (Time.unscaledTime >= menuCamSearchAt)
				{
					menuCamSearchAt = Time.unscaledTime + 1f;
					// Cleared before the search so a camera that no longer matches is not kept.
					menuCam = null;
					foreach (Camera cam in Camera.allCameras)
					{
						// Both the name and a culling mask that includes the menu layer must
						// match; the pause camera alone is not enough.
						if (cam.name == "Camera_Pause" && (cam.cullingMask & (1 << MenuLayer)) != 0)
						{
							menuCam = cam;
							break;
						}
					}
				}
			}
			if (menuCam != null && menuCam.isActiveAndEnabled)
			{
				// Assigned only on a change, so calling this every frame does not dirty the
				// canvas.
				if (c.renderMode != RenderMode.ScreenSpaceCamera || c.worldCamera != menuCam)
				{
					c.renderMode = RenderMode.ScreenSpaceCamera;
					c.worldCamera = menuCam;
					c.planeDistance = 1f;
				}
			}
			else if (c.renderMode != RenderMode.ScreenSpaceOverlay)
			{
				c.renderMode = RenderMode.ScreenSpaceOverlay;
			}
		}

		public static Canvas MakeCanvas(string name, int order)
		{
			GameObject go = new GameObject(name);
			go.layer = MenuLayer;
			// Survives scene loads, so the caller owns it and must not create a second one per
			// scene.
			UnityEngine.Object.DontDestroyOnLoad(go);
			Canvas c = go.AddComponent<Canvas>();
			c.renderMode = RenderMode.ScreenSpaceOverlay;
			c.sortingOrder = order;
			// Attach runs before the scaler is added, so a canvas made while a menu is open starts
			// on the menu camera.
			Attach(c);
			CanvasScaler s = go.AddComponent<CanvasScaler>();
			s.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			s.referenceResolution = new Vector2(1920f, 1080f);
			// Width and height weigh equally when scaling from 1920x1080; at 3840x1080 the scale
			// is the square root of 2 times 1, about 1.41.
			s.matchWidthOrHeight = 0.5f;
			return c;
		}

		public static RectTransform Rect(Transform parent, string name)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			// Children take the parent's layer so the menu camera's culling mask still includes
			// them.
			go.layer = parent.gameObject.layer;
			go.transform.SetParent(parent, false);
			RectTransform rt = (RectTransform)go.transform;
			rt.anchorMin = new Vector2(0.5f, 0.5f);
			rt.anchorMax = new Vector2(0.5f, 0.5f);
			rt.pivot = new Vector2(0.5f, 0.5f);
			return rt;
		}

		public static Image Box(Transform parent, string name, Color color, Vector2 pos, Vector2 size, bool rounded = false)
		{
			RectTransform rt = Rect(parent, name);
			rt.anchoredPosition = pos;
			rt.sizeDelta = size;
			Image img = rt.gameObject.AddComponent<Image>();
			img.color = color;
			img.raycastTarget = false;
			if (rounded && BoxSprite != null)
			{
				img.sprite = BoxSprite;
				// Sliced only when the sprite has borders; slicing a borderless sprite would draw
				// it the same as Simple anyway.
				if (BoxSprite.border.sqrMagnitude > 0f)
				{
					img.type = Image.Type.Sliced;
				}
			}
			return img;
		}

		public static void Fill(RectTransform rt, float inset)
		{
			rt.anchorMin = Vector2.zero;
			rt.anchorMax = Vector2.one;
			rt.offsetMin = new Vector2(inset, inset);
			rt.offsetMax = new Vector2(-inset, -inset);
		}

		public static TextMeshProUGUI Text(Transform parent, string name, string text, float size, Color color, TextAlignmentOptions align)
		{
			RectTransform rt = Rect(parent, name);
			TextMeshProUGUI tmp = rt.gameObject.AddComponent<TextMeshProUGUI>();
			if (Font != null)
			{
				tmp.font = Font;
			}
			tmp.fontSize = size;
			tmp.color = color;
			tmp.alignment = align;
			tmp.enableWordWrapping = false;
			tmp.richText = true;
			tmp.raycastTarget = false;
			tmp.text = text;
			return tmp;
		}
		
		public static Color PlayerColor(Controller c)
		{
			if (c != null)
			{
				SpriteRenderer body = c.GetComponentInChildren<SpriteRenderer>();
				SetColorWhenDamaged damage = body != null ? body.GetComponent<SetColorWhenDamaged>() : null;
				if (damage == null)
				{
					damage = c.GetComponentInChildren<SetColorWhenDamaged>(true);
				}
				// The damage script's start colour is taken first; a zero alpha there means it is
				// unset, and the slot colour is used instead.
				if (damage != null && damage.startColor.a > 0f)
				{
					Color color = damage.startColor;
					color.a = 1f;
					return color;
				}
				ControllerHandler h = ControllerHandler.Instance;
				if (h != null && h.colors != null && c.playerID >= 0 && c.playerID < h.colors.Length && h.colors[c.playerID] != null)
				{
					// This path keeps the slot's own alpha, unlike SlotColor, which forces it to
					// 1.
					return h.colors[c.playerID].color;
				}
			}
			return Color.white;
		}
		
		public static Color SlotColor(int id)
		{
			ControllerHandler h = ControllerHandler.Instance;
			if (h != null && h.colors != null && id >= 0 && id < h.colors.Length && h.colors[id] != null)
			{
				Color color = h.colors[id].color;
				color.a = 1f;
				return color;
			}
			return Color.white;
		}
		
		public static string Hex(Color c)
		{
			// Channels are clamped and truncated, so 0.5 gives 127, that is 7F, and alpha is left
			// out.
			return "#" + ((int)(Mathf.Clamp01(c.r) * 255f)).ToString("X2") + ((int)(Mathf.Clamp01(c.g) * 255f)).ToString("X2") + ((int)(Mathf.Clamp01(c.b) * 255f)).ToString("X2");
		}

		public static string Colored(string text, Color c)
		{
			return "<color=" + Hex(c) + ">" + text + "</color>";
		}
		
		public static Color WithAlpha(Color c, float a)
		{
			c.a = a;
			return c;
		}

		// Palette lifted from the game's on-round UI: the panel with its darker top strip, the
		// item wells inside it, and the mid-grey the game uses for its own labels.
		public static readonly Color Panel = new Color(0.176f, 0.176f, 0.176f);
		public static readonly Color Strip = new Color(0.147f, 0.147f, 0.147f);
		public static readonly Color Item = new Color(0.265f, 0.265f, 0.265f);
		public static readonly Color Grey = new Color(0.6f, 0.6f, 0.6f);
	}
}
