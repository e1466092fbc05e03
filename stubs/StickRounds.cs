// Stand-in for the StickRounds plug-in, another program that cannot be had here: it registers
// under its GUID as the loader registers any plug-in, and its assembly holds the rounds-mode
// state that the pack reads by name, set by its caller.
using BepInEx;

namespace StickRounds
{
	[BepInPlugin("stickfight.stickrounds", "StickRounds", "1.0.0")]
	public class Plugin : BaseUnityPlugin
	{
	}

	public static class RoundsMode
	{
		public static bool Active;
		public static bool Armed { get; set; }
	}

	public static class CardPick
	{
		public static bool Picking;
	}
}
