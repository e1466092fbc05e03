// Stand-in for the Unity engine, which cannot be had here: one tiny world of objects, a
// hierarchy of transforms, components, and a frame step (Engine) that runs LateUpdate.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags
	{
		None,
		HideAndDontSave
	}

	public enum RenderMode
	{
		ScreenSpaceOverlay,
		ScreenSpaceCamera
	}

	public class Object
	{
		// Every live object of the world, searched by FindObjectOfType and its kin.
		internal static readonly List<Object> all = new List<Object>();
		private bool destroyed;

		public virtual string name { get; set; }
		public HideFlags hideFlags;

		public Object()
		{
			all.Add(this);
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object o) => base.Equals(o);

		public override int GetHashCode() => base.GetHashCode();

		// There are no scenes to unload, so every object already survives.
		public static void DontDestroyOnLoad(Object o)
		{
		}

		public static T FindObjectOfType<T>() where T : Object => all.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Unity delays destruction until after the current update loop, but this stub at once
		/// removes the object, its children and its components, so the object compares equal to
		/// null straight after the call.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray())
				{
					Destroy(child.gameObject);
				}
				g.transform.SetParent(null, false);
				foreach (Component c in g.components.ToArray())
				{
					Destroy(c);
				}
			}
			else if (o is Component c)
			{
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
			all.Remove(o);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public int layer;
		public Transform transform { get; }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			foreach (Type t in types.Where(t => t != typeof(RectTransform)))
			{
				AddComponent(t);
			}
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public static GameObject Find(string name) => all.OfType<GameObject>().FirstOrDefault(g => g.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public override string name
		{
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		// There is no inactive object in this world, so includeInactive changes nothing.
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

		// Depth first, the object's own components before its children's.
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.Below().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }

		/// <summary>
		/// This stub ignores worldPositionStays because it keeps no positions, while Unity, given
		/// true, adjusts the local position so that the world position stays the same.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}

		// A path of child names split by '/'.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		internal IEnumerable<Transform> Below() => children.SelectMany(c => c.Below()).Prepend(this);

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin;
		public Vector2 anchorMax;
		public Vector2 pivot;
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
		public Vector2 offsetMin;
		public Vector2 offsetMax;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		/// <summary>
		/// Only enabled is checked here. Unity also requires the object to be active in the
		/// hierarchy, but no object in this stub is ever inactive.
		/// </summary>
		public bool isActiveAndEnabled => enabled;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class DefaultExecutionOrder : Attribute
	{
		public readonly int order;

		public DefaultExecutionOrder(int order)
		{
			this.order = order;
		}
	}

	// The stand-in's own frame loop, in place of the engine's player loop.
	public static class Engine
	{
		// One frame: time moves on, then every enabled behaviour's LateUpdate runs, lower
		// DefaultExecutionOrder first.
		public static void Step(float seconds)
		{
			Time.unscaledTime += seconds;
			Time.frameCount++;
			foreach (MonoBehaviour b in Object.all.OfType<MonoBehaviour>().Where(b => b.enabled).OrderBy(b => b.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0).ToArray())
			{
				b.GetType().GetMethod("LateUpdate", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
			}
		}

		// A new world: every object destroyed, time and frames back to zero, no layer names.
		public static void Reset()
		{
			foreach (Object o in Object.all.ToArray())
			{
				Object.Destroy(o);
			}
			Time.unscaledTime = 0f;
			Time.frameCount = 0;
			LayerMask.names.Clear();
		}
	}

	public static class Time
	{
		public static float unscaledTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class LayerMask
	{
		// The project's layer names; a caller fills it.
		public static readonly Dictionary<string, int> names = new Dictionary<string, int>();

		public static int NameToLayer(string name) => names.TryGetValue(name, out int layer) ? layer : -1;
	}

	public static class Resources
	{
		public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.all.OfType<T>().ToArray();
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Sprite : Object
	{
		public Vector4 border;
	}

	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public static Camera[] allCameras => Object.all.OfType<Camera>().Where(c => c.enabled).ToArray();
	}

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
		public float planeDistance = 100f;
		public int sortingOrder;
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;
		public static Color white => new Color(1f, 1f, 1f);

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
	}

	public struct Vector2
	{
		public float x;
		public float y;
		public static Vector2 zero => new Vector2(0f, 0f);
		public static Vector2 one => new Vector2(1f, 1f);

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;
		public float sqrMagnitude => x * x + y * y + z * z + w * w;
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);

		public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
	}
}
