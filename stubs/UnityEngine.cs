// Stand-in for the Unity engine (4.x API) and its player loop: only the members the game calls, with
// the object lifecycle, activation, timing, physics and level loading that the game relies on.
// Nothing is drawn and audio is silent. Parents carry their children's positions, not their
// rotation or scale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		public virtual string name { get; set; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>Clones the whole object at the root and wakes the clone; returns the clone of what was given.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject clone = Clone(source, null);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.eulerAngles = rotation.eulerAngles;
			Engine.Wake(clone);
			return original is GameObject ? clone : clone.GetComponent(original.GetType());
		}

		static GameObject Clone(GameObject source, Transform parent)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, m_ActiveSelf = source.m_ActiveSelf };
			go.transform.SetParent(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.eulerAngles = source.transform.eulerAngles;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.m_Components)
				if (!(c is Transform))
					go.Attach(c.Clone());
			foreach (Transform child in source.transform.m_Children)
				Clone(child.gameObject, go.transform);
			return go;
		}

		/// <summary>Takes effect at the end of the frame, or t scaled seconds later.</summary>
		public static void Destroy(Object obj, float t = 0) { Engine.s_Destroys.Add((obj, Time.s_Time + t)); }

		public static void DontDestroyOnLoad(Object target) { (target as GameObject ?? ((Component)target).gameObject).m_Kept = true; }
	}

	public class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_Kept;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.s_Objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeInHierarchy { get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		internal void Attach(Component c)
		{
			c.gameObject = this;
			m_Components.Add(c);
		}

		/// <summary>Active objects only, by name, or by path from the root when it starts with '/'.</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.s_Objects)
			{
				if (go.name != parts[0] || (path.StartsWith("/") && go.transform.parent != null))
					continue;
				Transform t = go.transform;
				for (int i = 1; i < parts.Length && t != null; i++)
					t = t.Find(parts[i]);
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		public void SetActiveRecursively(bool state)
		{
			m_ActiveSelf = state;
			foreach (Transform child in transform.m_Children)
				child.gameObject.SetActiveRecursively(state);
			if (state)
				Engine.Wake(this);
		}

		public Component GetComponent(Type type) { return m_Components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return m_Components.Where(type.IsInstanceOfType).ToArray(); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (!Engine.s_Loading)
				Engine.Wake(this);
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		internal virtual Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool m_Awoken, m_Started;
		internal override Component Clone()
		{
			MonoBehaviour b = (MonoBehaviour)base.Clone();
			b.m_Awoken = b.m_Started = false;
			return b;
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition, eulerAngles, localScale = new Vector3(1, 1, 1);
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
		}
		public Quaternion rotation { get { return new Quaternion { eulerAngles = eulerAngles }; } }

		/// <summary>Keeps the world position, as in Unity.</summary>
		public Transform parent
		{
			get { return m_Parent; }
			set { Vector3 p = position; SetParent(value); position = p; }
		}

		internal void SetParent(Transform p)
		{
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null)
				p.m_Children.Add(this);
		}

		public Transform Find(string name) { return m_Children.FirstOrDefault(c => c.name == name); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			eulerAngles = new Vector3(-Mathf.Atan2(d.y, (float)Math.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}
	}

	/// <summary>Moves its object by velocity each frame; no gravity, no collisions.</summary>
	public class Rigidbody : Component { public Vector3 velocity; }

	public class Collider : Component
	{
		/// <summary>
		/// Every collider here is an axis-aligned box. Its bounds are this size times the object's
		/// own local scale, centred on its world position, with rotation and parent scale ignored;
		/// in Unity, size belongs only to BoxCollider.
		/// </summary>
		public Vector3 size = new Vector3(1, 1, 1);
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				return new Bounds { center = transform.position, size = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) };
			}
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset, mainTextureScale = new Vector2(1, 1);
		/// <summary>
		/// All three methods ignore the property name and set the main colour, texture offset or
		/// texture scale, where Unity sets the named property.
		/// </summary>
		public void SetColor(string property, Color c) { color = c; }
		public void SetTextureOffset(string property, Vector2 offset) { mainTextureOffset = offset; }
		public void SetTextureScale(string property, Vector2 scale) { mainTextureScale = scale; }
		internal Material Copy() { return (Material)MemberwiseClone(); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		// Each clone gets its own material, as Unity's renderer.material does.
		internal override Component Clone()
		{
			Renderer r = (Renderer)base.Clone();
			r.material = material.Copy();
			return r;
		}
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class Mesh : Object { }
	public class MeshFilter : Component { public Mesh mesh; }

	/// <summary>An orthographic camera looking along +z.</summary>
	public class Camera : Component
	{
		public float orthographicSize = 5;
		public Ray ScreenPointToRay(Vector3 pixel)
		{
			float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Ray { origin = new Vector3(c.x + (pixel.x / Screen.width - 0.5f) * w, c.y + (pixel.y / Screen.height - 0.5f) * h, c.z), direction = new Vector3(0, 0, 1) };
		}
	}

	public static class Physics
	{
		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		/// <summary>The nearest active collider whose bounds the ray crosses within distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			foreach (GameObject go in Engine.s_Objects)
			{
				Collider c = go.GetComponent<Collider>();
				if (c == null || !go.activeInHierarchy)
					continue;
				Bounds b = c.bounds;
				// Because near starts at 0, a collider that holds the ray's origin counts as the
				// nearest possible hit, whereas Unity's raycast does not detect colliders the ray
				// starts inside.
				float near = 0, far = distance;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float o = Axis(ray.origin, i), d = Axis(ray.direction, i), min = Axis(b.center - b.extents, i), max = Axis(b.center + b.extents, i);
					if (Math.Abs(d) < 1e-6f)
					{
						if (o < min || o > max)
							far = -1;
						continue;
					}
					float t1 = (min - o) / d, t2 = (max - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far)
				{
					distance = near;
					hit.transform = go.transform;
				}
			}
			return hit.transform != null;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		public float pan, panLevel = 1, pitch = 1, volume = 1;
		public void Play() { }
		public void Play(ulong delay) { }
	}

	public enum AudioReverbPreset { Off, Hangar }
	public class AudioReverbFilter : Component { public AudioReverbPreset reverbPreset; }

	public class WaitForSeconds
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		/// <summary>Stand-in only: the buttons the host holds, and the keys down for the next frame.</summary>
		public static HashSet<string> s_Held = new HashSet<string>(), s_KeysDown = new HashSet<string>();
		public static bool GetButton(string name) { return s_Held.Contains(name); }
		public static bool GetKeyDown(string name) { return s_KeysDown.Contains(name); }
	}

	public static class Screen
	{
		public static bool showCursor = true;
		/// <summary>
		/// The size is fixed at 640 by 480 and code may assign it, where Unity reports the real
		/// screen size as read-only.
		/// </summary>
		public static int width = 640, height = 480;
	}

	public static class Application
	{
		public static string persistentDataPath = ".";
		/// <summary>Stand-in only: the scene builders the host registers, by name.</summary>
		public static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.s_PendingLevel = name; }

		/// <summary>Stand-in only: runs one frame of the given length in seconds.</summary>
		public static void Frame(float seconds) { Engine.Frame(seconds); }
	}

	/// <summary>The player loop.</summary>
	static class Engine
	{
		class Routine { public MonoBehaviour owner; public IEnumerator e; public float resumeAt; public int frame; }

		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<(Object obj, float at)> s_Destroys = new List<(Object, float)>();
		static List<Routine> s_Routines = new List<Routine>();
		internal static string s_PendingLevel;
		internal static bool s_Loading;
		static int s_Frame;

		// Unity's magic methods are private: they are called by name.
		static object Call(MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			return m == null ? null : m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		static List<MonoBehaviour> Behaviours()
		{
			return s_Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToList();
		}

		/// <summary>Awake of each behaviour not yet woken, in this object and its children, when active.</summary>
		internal static void Wake(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in go.m_Components.OfType<MonoBehaviour>().ToArray())
				if (!b.m_Awoken)
				{
					b.m_Awoken = true;
					Call(b, "Awake");
				}
			foreach (Transform child in go.transform.m_Children.ToArray())
				Wake(child.gameObject);
		}

		static void Step(Routine r)
		{
			if (r.e.MoveNext())
				r.resumeAt = Time.s_Time + (r.e.Current is WaitForSeconds w ? w.m_Seconds : 0);
			else
				s_Routines.Remove(r);
		}

		static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_Children.ToArray())
					DestroyNow(child.gameObject);
				go.transform.SetParent(null);
				s_Objects.Remove(go);
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
			}
			else if (obj is Component c)
				c.gameObject.m_Components.Remove(c);
			obj.m_Destroyed = true;
		}

		internal static void Frame(float seconds)
		{
			s_Frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.s_Time += Time.deltaTime;
			foreach (GameObject go in s_Objects.ToArray())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null && go.activeInHierarchy)
					go.transform.position += body.velocity * Time.deltaTime;
			}
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour b in all)
				if (b && !b.m_Started && b.gameObject.activeInHierarchy)
				{
					b.m_Started = true;
					if (Call(b, "Start") is IEnumerator e)
					{
						Routine r = new Routine { owner = b, e = e, frame = s_Frame };
						s_Routines.Add(r);
						Step(r);
					}
				}
			foreach (MonoBehaviour b in all)
				if (b && b.gameObject.activeInHierarchy)
					Call(b, "Update");
			foreach (Routine r in s_Routines.ToArray())
			{
				if (!r.owner)
					s_Routines.Remove(r);
				else if (r.frame != s_Frame && r.resumeAt <= Time.s_Time && r.owner.gameObject.activeInHierarchy)
					Step(r);
			}
			foreach (MonoBehaviour b in all)
				if (b && b.gameObject.activeInHierarchy)
					Call(b, "LateUpdate");
			foreach (var d in s_Destroys.ToArray())
				if (d.at <= Time.s_Time)
				{
					s_Destroys.Remove(d);
					DestroyNow(d.obj);
				}
			Input.s_KeysDown.Clear();
			if (s_PendingLevel != null)
			{
				string level = s_PendingLevel;
				s_PendingLevel = null;
				foreach (GameObject go in s_Objects.ToArray())
					if (go.transform.parent == null && !go.m_Kept)
						DestroyNow(go);
				s_Loading = true;
				Application.s_Scenes[level]();
				s_Loading = false;
				foreach (GameObject go in s_Objects.ToArray())
					if (go.transform.parent == null)
						Wake(go);
			}
		}
	}
}
