// Stand-in for the game's own classes, which cannot be had here: the fields that the pack
// reads, set by the game (or by whoever plays its part).
using TMPro;
using UnityEngine;

public class Controller : MonoBehaviour
{
	public int playerID;
}

public class Crown : MonoBehaviour
{
	// The player who wears the crown, or null.
	public Controller crownBarrer;
}

public class SetColorWhenDamaged : MonoBehaviour
{
	public Color startColor;
}

public class ControllerHandler : MonoBehaviour
{
	public static ControllerHandler Instance;
	// A colour for each player slot.
	public Material[] colors;

	private void Awake()
	{
		Instance = this;
	}
}

public class GameManager : MonoBehaviour
{
	public static GameManager Instance;
	public static bool stillInMenu;
	public TextMeshProUGUI winText;

	private void Awake()
	{
		Instance = this;
	}
}

// The game's private bot input device, known to the pack by its type name.
public class BotDevice : InControl.InputDevice
{
}
