// Stand-in for the Unity engine (UnityEngine), written from the scripts' calls: no rendering and no sound.
// It keeps a scene of GameObjects and runs a plain frame loop, coroutines and 2D physics, driven by the host through Scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Not Unity: the host's entry. RunFrame runs one frame of the given length; Clear empties the scene.
	/// </summary>
	public static class Scene
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static bool playing;
		static int frame;
		static double now;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double at;
		}

		public static void Clear()
		{
			objects.Clear();
			routines.Clear();
			playing = false;
			frame = 0;
			now = Time.time = Time.deltaTime = 0;
			Application.isQuitting = false;
			EasyTouch.Clear();
		}

		public static void RunFrame(float seconds)
		{
			playing = true;
			frame++;
			now += seconds;
			Time.time = (float)now;
			Time.deltaTime = seconds;
			foreach (Component c in Live()) Wake(c);
			foreach (Component c in Live())
				if (!c.started && c.gameObject.activeInHierarchy)
				{
					c.started = true;
					Send(c, "Start");
				}
			Physics(seconds);
			foreach (Component c in Live())
				if (c.started && c.gameObject.activeInHierarchy) Send(c, "Update");
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.gameObject.destroyed) routines.Remove(r);
				else if (r.frame < frame && now >= r.at - 1e-6) Next(r);
			}
		}

		static Component[] Live() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray();

		internal static void Wake(Component c)
		{
			if (!playing || c.awoken || !c.gameObject.activeInHierarchy) return;
			c.awoken = true;
			Send(c, "Awake");
		}

		/// <summary>
		/// Calls the component's method of that name, whatever its access, as Unity's messages do.
		/// </summary>
		internal static void Send(Component c, string name, object argument = null)
		{
			if (!messages.TryGetValue((c.GetType(), name), out MethodInfo method))
				messages[(c.GetType(), name)] = method = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { argument });
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Next(r);
		}

		static void Next(Routine r)
		{
			if (!r.body.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			r.frame = frame;
			r.at = r.body.Current is WaitForSeconds wait ? now + wait.seconds : 0;
		}

		/// <summary>
		/// Gravity and forces move each body; a body coming down onto the top of a solid box lands on it.
		/// Contacts and trigger overlaps that begin or end are sent to the body's object.
		/// </summary>
		static void Physics(float seconds)
		{
			List<BoxCollider2D> boxes = objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<BoxCollider2D>()).Where(b => b != null).ToList();
			foreach (GameObject g in objects.Where(g => g.activeInHierarchy && g.GetComponent<Rigidbody2D>() != null).ToArray())
			{
				Rigidbody2D body = g.GetComponent<Rigidbody2D>();
				BoxCollider2D box = g.GetComponent<BoxCollider2D>();
				body.velocity += (new Vector2(0, -9.81f) + body.force * (1 / body.mass)) * seconds;
				body.force = Vector2.zero;
				float oldBottom = Min(box).y;
				g.transform.position += (Vector3)(body.velocity * seconds);
				Vector2 min = Min(box), max = Max(box);
				List<GameObject> contacts = new List<GameObject>();
				List<Collider2D> triggers = new List<Collider2D>();
				foreach (BoxCollider2D other in boxes)
				{
					Vector2 otherMin = Min(other), otherMax = Max(other);
					if (other.gameObject == g || min.x >= otherMax.x || max.x <= otherMin.x) continue;
					if (other.isTrigger)
					{
						if (min.y < otherMax.y && max.y > otherMin.y) triggers.Add(other);
					}
					else if (body.velocity.y <= 0 && oldBottom >= otherMax.y - 1e-4f && min.y <= otherMax.y)
					{
						g.transform.position.y += otherMax.y - min.y;
						body.velocity.y = 0;
						contacts.Add(other.gameObject);
					}
				}
				foreach (GameObject other in contacts.Except(body.contacts)) g.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other });
				foreach (GameObject other in body.contacts.Except(contacts)) g.SendMessage("OnCollisionExit2D", new Collision2D { gameObject = other });
				foreach (Collider2D other in triggers.Except(body.triggers)) g.SendMessage("OnTriggerEnter2D", other);
				body.contacts = contacts;
				body.triggers = triggers;
			}
		}

		static Vector2 Min(BoxCollider2D b) => (Vector2)b.transform.position + b.center + b.size * -0.5f;
		static Vector2 Max(BoxCollider2D b) => (Vector2)b.transform.position + b.center + b.size * 0.5f;
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Copies a GameObject with its components and their field values, active, and wakes the copy.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			// The rotation is ignored and the copy is always active. Unity applies the rotation
			// and keeps the original's active state, so an inactive prefab gives an inactive clone
			// there.
			GameObject copy = new GameObject { name = source.name + "(Clone)", layer = source.layer, tag = source.tag };
			copy.transform.position = position;
			// Copied fields still point at the original's objects, and children are not copied.
			// Unity copies children and points references inside the copied object at the copy's
			// own parts.
			foreach (Component c in source.components) copy.Add(c.Copy());
			foreach (Component c in copy.components) Scene.Wake(c);
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// Takes effect at once, and a destroyed component stays in its object's list. Unity
			// delays destruction until after the current frame's updates and removes the
			// component.
			obj.destroyed = true;
			if (obj is GameObject g) Scene.objects.Remove(g);
		}
	}

	public class GameObject : Object
	{
		public int layer;
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject()
		{
			name = "New Game Object";
			transform = new Transform { gameObject = this };
			Scene.objects.Add(this);
		}

		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Camera camera => GetComponent<Camera>();

		/// <summary>
		/// Only sets the flag: a first Awake waits for the next RunFrame. Unity calls Awake and
		/// OnEnable at once on activation.
		/// </summary>
		public void SetActive(bool value) => active = value;
		/// <summary>
		/// The Transform is not in components, so GetComponent&lt;Transform&gt;() gives null here,
		/// unlike Unity.
		/// </summary>
		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T c = Add(new T());
			Scene.Wake(c);
			return c;
		}

		internal T Add<T>(T c) where T : Component
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public void SendMessage(string methodName, object value = null)
		{
			// A method that no component has is skipped silently. Unity's SendMessage by default
			// logs an error when there is no receiver.
			foreach (Component c in components.ToArray()) Scene.Send(c, methodName, value);
		}

		public static GameObject FindGameObjectWithTag(string tag) => Scene.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform => gameObject.transform;
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

		internal Component Copy()
		{
			Component c = (Component)MemberwiseClone();
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) => Scene.StartRoutine(this, routine);
	}

	public class Transform : Component
	{
		public Vector3 position;
		/// <summary>
		/// Setting parent does not make position follow it. In Unity a child's world position moves
		/// with its parent.
		/// </summary>
		public Transform parent;
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>
		/// Orthographic: screen (0,0) is the bottom-left corner; z is the camera's z plus the given depth.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (point.x / Screen.width * 2 - 1) * orthographicSize * Screen.width / Screen.height,
				p.y + (point.y / Screen.height * 2 - 1) * orthographicSize, p.z + point.z);
		}
	}

	public static class Screen
	{
		public static int width, height;
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Plays no sound, and isPlaying stays true until Stop. In Unity it turns false when a
		/// non-looping clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;
		internal Vector2 force;
		internal List<GameObject> contacts = new List<GameObject>();
		internal List<Collider2D> triggers = new List<Collider2D>();

		public void AddForce(Vector2 force) => this.force += force;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 center, size = new Vector2(1, 1);
	}

	public class Collision2D
	{
		public GameObject gameObject;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Mathf
	{
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		/// <summary>Not Unity: set by Quit, for the host to end.</summary>
		public static bool isQuitting { get; internal set; }

		public static void Quit() => isQuitting = true;
	}
}
