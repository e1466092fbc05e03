// Stand-in for Unity's UI package and for TextMeshPro, which cannot be had here: the fields
// that the pack's screens set, with nothing drawn.
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Image : Graphic
	{
		public enum Type
		{
			Simple,
			Sliced
		}

		public Sprite sprite;
		public Type type;
	}

	public class CanvasScaler : MonoBehaviour
	{
		public enum ScaleMode
		{
			ConstantPixelSize,
			ScaleWithScreenSize
		}

		public ScaleMode uiScaleMode;
		public Vector2 referenceResolution;
		public float matchWidthOrHeight;
	}
}

namespace TMPro
{
	public enum TextAlignmentOptions
	{
		Left,
		Center,
		Right
	}

	public class TMP_FontAsset : UnityEngine.Object
	{
	}

	public class TMP_Text : Graphic
	{
		public TMP_FontAsset font;
		public float fontSize = 36f;
		public TextAlignmentOptions alignment;
		public bool enableWordWrapping = true;
		public bool richText = true;
		public string text;
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}
}
