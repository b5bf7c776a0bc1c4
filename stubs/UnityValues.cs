// Stand-in for the Unity engine (UnityEngine): its value types, the components the game reads
// and writes, and its static services. Physics and rendering are not rebuilt: a body keeps its
// velocity, a camera maps to a fixed screen, and the GUI keeps the frame's labels for the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}

		internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

		public override string ToString() { return $"({x:0.##}, {y:0.##}, {z:0.##})"; }
	}

	// Euler angles in Unity's order: z, then x, then y, in degrees.
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		static Quaternion Axis(float ax, float ay, float az, float degrees)
		{
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
		}

		public Vector3 eulerAngles
		{
			get
			{
				static float Degrees(double radians) { return (float)((radians * 180 / Math.PI % 360 + 360) % 360); }
				return new Vector3(Degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
					Degrees(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
					Degrees(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
			}
		}

		// The shortest turn that takes one direction to the other; none when either is zero.
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			float lengths = (float)Math.Sqrt(Vector3.Dot(fromDirection, fromDirection) * Vector3.Dot(toDirection, toDirection));
			if (lengths == 0) return new Quaternion(0, 0, 0, 1);
			float w = lengths + Vector3.Dot(fromDirection, toDirection);
			Vector3 axis = Vector3.Cross(fromDirection, toDirection);
			if (w < 1e-6f * lengths)
			{
				w = 0;
				axis = Vector3.Cross(fromDirection, Math.Abs(fromDirection.x) > Math.Abs(fromDirection.z) ? new Vector3(0, 0, 1) : new Vector3(1, 0, 0));
			}
			float norm = (float)Math.Sqrt(Vector3.Dot(axis, axis) + w * w);
			return new Quaternion(axis.x / norm, axis.y / norm, axis.z / norm, w / norm);
		}

		internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(p.x, p.y, p.z);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The rect and pivot are ignored here; Unity cuts the sprite from that rect of the
			// texture and places it about the pivot.
			return new Sprite { texture = texture, name = "" };
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public float mass = 1;

		/// <summary>
		/// The position changes at once here, while Unity moves the body in its next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }

		/// <summary>
		/// The position argument is ignored here, so no turning results, while Unity also applies
		/// torque from it.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { velocity = velocity + force * (Time.deltaTime / mass); }
	}

	public class Collider : Component { }

	public class Collision
	{
		public GameObject gameObject;
	}

	public class AudioSource : Component
	{
		public float volume = 1;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Camera : Component
	{
		public static Camera main { get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); } }

		// The screen's centre shows the camera's position, one pixel a unit.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			// The camera's rotation and perspective are ignored here, while Unity projects through
			// the camera's view.
			Vector3 p = position - transform.position;
			return new Vector3(Screen.width / 2f + p.x, Screen.height / 2f + p.y, p.z);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are a fixed 1280 by 720 here and can be assigned; in Unity they report the real
		/// screen size and cannot be set.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public static class Time
	{
		public static float deltaTime, time;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	// The host says which buttons are down and where the touch is for the next frame.
	public static class Input
	{
		public static readonly HashSet<string> buttonsDown = new HashSet<string>();
		public static Vector3 mousePosition;

		/// <summary>
		/// A button is down only when the host added it for this frame. An unknown name gives false
		/// here, while Unity throws for a button not set up in its input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
	}

	public static class GUI
	{
		public static readonly List<(Rect place, string text)> labels = new List<(Rect, string)>();

		public static void Label(Rect position, string text, GUIStyle style) { labels.Add((position, text)); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	// No browser and no scene files here: both are printed, and the host builds the named scene at
	// the frame's end.
	public static class Application
	{
		public static void LoadLevel(string name)
		{
			Console.WriteLine("LoadLevel " + name);
			Engine.level = name;
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	// Kept in the file named by the setting PLAYERPREFS (PlayerPrefs.txt by default) on Save.
	public static class PlayerPrefs
	{
		static readonly string file = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
		static readonly Dictionary<string, object> values = File.Exists(file)
			? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)).ToDictionary(
				p => p.Key, p => p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString())
			: new Dictionary<string, object>();

		public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(values)); }
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite overrideSprite;
	}

	public class Text : Component
	{
		public string text;
	}
}

namespace UnityEngine.SceneManagement
{
	// Only its namespace is used (PlayerHit); levels load through Application.LoadLevel.
	public static class SceneManager { }
}
