// Stand-in for the Unity engine's value types, static services and built-in components:
// vectors, colours, Mathf, Random, Time, Debug, Screen, Application, Input, GUI, Resources,
// PlayerPrefs, audio, Animator, Camera, BoxCollider, coroutine yields and the inspector
// attributes. Only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's value types and static services with simplified behaviour. Resources are
	/// read as .csv or .txt text files from a Resources folder, found by searching upward from the
	/// program's directory for one that holds a CSV folder. PlayerPrefs are kept in a tab-separated
	/// file. Android calls are printed instead of made.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0f) { }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#})", x, y, z); }
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
		/// <summary>
		/// This stores the angles exactly as given. Unity's Quaternion holds four components and
		/// computes eulerAngles from them.
		/// </summary>
		public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color Lerp(Color x, Color y, float t)
		{
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Rect { public float x, y, width, height; }

	public static class Mathf
	{
		public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		/// <summary>Host setting: makes the dice repeatable.</summary>
		public static void InitState(int seed) { random = new System.Random(seed); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Unity measures how long each frame took; this stub always answers 0.02 seconds.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("[log] " + message); }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 1136;
		/// <summary>Host setting: the device's screen.</summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public enum SystemLanguage { English, Japanese }

	public static class Application
	{
		/// <summary>Host setting: the device's language.</summary>
		public static SystemLanguage systemLanguage = SystemLanguage.Japanese;
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void OpenURL(string url) { Engine.Print("[url] " + url); }
	}

	public enum KeyCode { None, Escape, Home, Menu }

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.HeldKey == key; }
	}

	public static class GUI
	{
		/// <summary>
		/// Unity draws an editable field and returns the edited text. This stub draws nothing and
		/// hands the text back unchanged.
		/// </summary>
		public static string TextField(Rect position, string text) { return text; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	/// <summary>A blank clip: the sounds are not part of the project. It plays for one second.</summary>
	public class AudioClip : Object
	{
		public float length { get { return 1f; } }
	}

	public class RuntimeAnimatorController : Object { }

	public sealed class AudioSource : Behaviour
	{
		float endsAt = -1f;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		/// <summary>Plays the clip each time the source is enabled (Unity's default); disabling stops it.</summary>
		public bool playOnAwake { get; set; } = true;
		public new bool enabled
		{
			get { return base.enabled; }
			set { if (value == base.enabled) return; base.enabled = value; if (!value) Stop(); else if (playOnAwake) Play(); }
		}
		public bool isPlaying { get { return endsAt < 0f ? false : loop || Time.time < endsAt; } }
		public void Play() { endsAt = Time.time + (clip != null ? clip.length : 0f); }
		public void Stop() { endsAt = -1f; }
		public void PlayOneShot(AudioClip clip) { endsAt = Math.Max(endsAt, Time.time + (clip != null ? clip.length : 0f)); }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
	}

	public class Camera : Behaviour { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; }
	}

	public static class Resources
	{
		/// <summary>Host setting: the folder that holds the game's resources.</summary>
		public static string Root = FindRoot();

		static string FindRoot()
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "Resources", "CSV"))) return Path.Combine(d.FullName, "Resources");
			return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
		}

		public static Object Load(string path) { return Engine.Load(path); }
		/// <summary>
		/// Unity frees assets that nothing references; in this stub the body is empty.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		internal static Object LoadFile(string path)
		{
			foreach (string ext in new[] { ".csv", ".txt" })
			{
				string file = Path.Combine(Root, path + ext);
				if (File.Exists(file)) return new TextAsset { text = File.ReadAllText(file) };
			}
			return null;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>Host setting: where the saved values are kept.</summary>
		public static string FilePath = Path.Combine(Directory.GetCurrentDirectory(), "saves", "playerprefs.txt");
		static Dictionary<string, string> values;
		static string readFrom;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null && readFrom == FilePath) return values;
				readFrom = FilePath;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static IDictionary<string, string> All { get { return Values; } }
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}
	}

	/// <summary>Stand-in for the Java side of Unity's Android bridge: it prints each call.</summary>
	public class AndroidJavaObject
	{
		protected readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			Engine.Print("[java] " + className + "." + fieldName);
			return typeof(FieldType) == typeof(AndroidJavaObject) ? (FieldType)(object)new AndroidJavaObject(className + "." + fieldName) : default(FieldType);
		}
		public void CallStatic(string methodName, params object[] args)
		{
			Engine.Print("[java] " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).className : Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
