// Stand-in for the Unity engine (namespace UnityEngine): only what the scripts call, plus the host's
// frame loop (Engine). No physics beyond moving rigidbodies, no rendering, no scene files.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the Unity engine in memory: each GameObject registers itself in Engine.objects when
	/// built, and Engine.RunFrame drives each frame by calling the scripts' Start, Update and OnGUI
	/// by reflection, stepping rigidbodies after Update.
	/// </summary>
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>Copies the object with its components; each copy starts again.</summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			copy.transform.position = position;
			copy.transform.eulerAngles = rotation.eulerAngles;
			foreach (var c in original.components)
			{
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour b) b.started = false;
				copy.components.Add(clone);
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag);

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		/// <summary>Calls the named method, private or not, on each script of the object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A script without the named method is skipped silently here, unlike Unity, which by
			// default logs an error when no script receives the message.
			foreach (var c in components.ToArray())
				Engine.Call(c, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	public class ScriptableObject : Object { }

	public class Transform : Component
	{
		public Vector3 position;
		// The scripts turn about one axis at a time, so Euler angles are enough.
		public Vector3 eulerAngles;

		/// <summary>
		/// The angle is simply added to the Euler angles, unlike Unity, which composes the turn as
		/// a rotation in local space.
		/// </summary>
		public void Rotate(Vector3 axis, float angle) { eulerAngles += axis * angle; }
	}

	public class Collider : Component { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		Vector3 force;

		public void AddForce(Vector3 f) { force += f; }

		/// <summary>
		/// There is no gravity and no mass here, so a force changes velocity at its full size,
		/// unlike a default Unity rigidbody.
		/// </summary>
		internal void Step(float deltaTime)
		{
			velocity += force * deltaTime;
			transform.position += velocity * deltaTime;
			force = Vector3.zero;
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material
	{
		public Texture2D mainTexture;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) => floats.GetValueOrDefault(name);
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { }
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0, 0, 0);
		public static readonly Vector3 forward = new Vector3(0, 0, 1);

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public float magnitude => Magnitude(this);
		public static float Magnitude(Vector3 v) => MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);

		/// <summary>Makes the length 1; a vector too short to normalize becomes zero.</summary>
		public void Normalize()
		{
			float m = magnitude;
			this = m > 1e-5f ? this * (1 / m) : zero;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color magenta => new Color(1, 0, 1);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static float Cos(float f) => MathF.Cos(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Time
	{
		public static float time, deltaTime;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes here, unlike Unity, which reports the size of the actual window.
		/// </summary>
		public static int width = 1024, height = 768;
	}

	public enum KeyCode { Alpha1 = '1' }

	public static class Input
	{
		/// <summary>The text typed for this frame.</summary>
		public static string inputString = "";
		/// <summary>
		/// True whenever this frame's typed text holds the key's character, unlike Unity, which
		/// tracks the key's own press.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => inputString.Contains((char)key);
	}

	public static class GUI
	{
		/// <summary>Clicked when this frame's input is the caption.</summary>
		public static bool Button(Rect position, string text) => Input.inputString == text;
	}

	public static class GUILayout
	{
		/// <summary>The labels drawn in the last frame.</summary>
		public static readonly List<string> labels = new List<string>();

		public static void Label(string text) { labels.Add(text); }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class CreateAssetMenuAttribute : Attribute
	{
		public string fileName, menuName;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditModeAttribute : Attribute { }

	/// <summary>The host's part: the scene and its frames.</summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();

		/// <summary>Start for new scripts, then Update, then moving rigidbodies, then OnGUI.</summary>
		public static void RunFrame(float deltaTime, string input = "")
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.inputString = input;
			var all = objects.SelectMany(o => o.components).ToList();
			var scripts = all.OfType<MonoBehaviour>().ToList();
			foreach (var b in scripts.Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (var b in scripts) Call(b, "Update");
			foreach (var r in all.OfType<Rigidbody>()) r.Step(deltaTime);
			GUILayout.labels.Clear();
			foreach (var b in scripts) Call(b, "OnGUI");
		}

		/// <summary>Empties the scene, calling OnDestroy on each script.</summary>
		public static void Clear()
		{
			foreach (var o in objects) o.SendMessage("OnDestroy");
			objects.Clear();
		}

		internal static void Call(Component c, string method, object value = null)
		{
			var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}
}
