// The host's part of the engine: it boots LoadScene, builds each scene and prefab from the tables
// (Tables*.cs), runs frames and carries out the player's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Example
{
	public static class Host
	{
		/// <summary>Starts the player afresh: the boot scene is LoadScene.</summary>
		public static void Boot()
		{
			Engine.Reset();
			Tables.Register();
			Engine.SceneBuilder = name =>
			{
				if (Tables.Scenes.TryGetValue(name, out Action build)) build();
				else Engine.Error("no scene named " + name);
			};
			Engine.PrefabBuilder = path => Tables.Prefabs.TryGetValue(path, out Func<GameObject> build) ? build() : Tables.Default(path);
			// A tween that the missing art would carry waits until the code plays it.
			Engine.PlaceholderAdded = c => { if (c is UITweener) ((UITweener)c).enabled = false; };
			Application.LoadLevel("LoadScene");
			Engine.Frame();		// builds LoadScene
			Engine.Frame();		// LoadMng.Start loads the saved scene or the title
		}

		/// <summary>Carries out one command line; answers what it printed for show and prefs.</summary>
		public static string Run(string line)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return "";
			// While the game shows AllNotActive, its full-screen collider swallows every tap and button.
			if ((words[0] == "tap" || words[0] == "send" && words[1] != "@AppManager") && GameObject.Find("AllNotActive") != null)
				return Say("(input blocked: " + line.Trim() + ")");
			switch (words[0])
			{
				case "tap": Tap(words[1]); break;
				case "send": Send(words.Skip(1).ToList()); break;
				case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
				case "key":
					Engine.HeldKey = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
					Engine.Frame();
					break;
				case "show": return Say(Show());
				case "prefs": return Say(string.Join("\n", PlayerPrefs.All.OrderBy(p => p.Key).Select(p => p.Key + " = " + p.Value)));
				default: throw new ArgumentException("unknown command: " + words[0]);
			}
			return "";
		}

		static string Say(string text) { Engine.Print(text); return text; }

		public static void Wait(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.deltaTime);
			for (int i = 0; i < frames; i++) Engine.Frame();
		}

		/// <summary>A finger on an object: OnClick to the Nth active object of that name, or to a path.</summary>
		public static void Tap(string target)
		{
			string[] parts = target.Split('#');
			int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
			GameObject go = parts[0].Contains("/") ? GameObject.Find(parts[0])
				: Engine.Live().Where(g => g.name == parts[0] && g.activeInHierarchy).Skip(n - 1).FirstOrDefault();
			if (go == null) throw new ArgumentException("nothing active named " + target);
			// As NGUI's raycast: an object whose collider is off takes no tap.
			if (go.GetComponents<Collider>().Any(c => !c.enabled) || !Engine.SendMessage(go, "OnClick", null, false, false)) Engine.Print("(" + target + " takes no tap)");
			Engine.Frame();
		}

		/// <summary>What a button, tween or animation event of a scene or prefab would send.</summary>
		public static void Send(List<string> words)
		{
			GameObject go = GameObject.FindGameObjectWithTag("SceneManager");
			if (words[0].StartsWith("@"))
			{
				string name = words[0].Substring(1);
				go = GameObject.FindGameObjectWithTag(name) ?? GameObject.Find(name);
				words.RemoveAt(0);
			}
			if (go == null) throw new ArgumentException("no such object");
			if (words.Count > 1) go.SendMessage(words[0], words.Skip(1).ToArray());
			else go.SendMessage(words[0]);
			Engine.Frame();
		}

		/// <summary>The screen: the scene, the music playing and the active objects as a tree.</summary>
		public static string Show()
		{
			StringBuilder sb = new StringBuilder("scene " + Engine.SceneName + "\n");
			AudioSource bgm = Engine.Live().SelectMany(g => g.GetComponents<AudioMng>()).Select(a => a.asBgm).FirstOrDefault(a => a && a.isPlaying);
			sb.Append("BGM " + (bgm ? bgm.clip.name : "none") + "\n");
			foreach (GameObject root in Engine.Live().Where(g => g.transform.parent == null && g.activeSelf)) Show(root, 0, sb);
			return sb.ToString().TrimEnd();
		}

		static void Show(GameObject go, int depth, StringBuilder sb)
		{
			sb.Append(new string(' ', depth * 2)).Append(go.name);
			if (go.tag != "Untagged") sb.Append(" [" + go.tag + "]");
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is UILabel) sb.Append(" \"" + ((UILabel)c).text + "\"");
				else if (c is UISprite) sb.Append(" <" + ((UISprite)c).spriteName + ">");
				else if (c is BtnMng && ((BtnMng)c).strFuncName != "")
				{
					BtnMng b = (BtnMng)c;
					sb.Append(" => " + b.BtnTarget + "." + b.strFuncName + (b.strArrArg.Length > 0 ? " " + string.Join(" ", b.strArrArg) : ""));
				}
				else if (c is MonoBehaviour && !(c is UITweener) && c.GetType().Namespace == null && !(c is BtnMng)) sb.Append(" (" + c.GetType().Name + ")");
			}
			sb.Append("\n");
			for (int i = 0; i < go.transform.childCount; i++)
				if (go.transform.GetChild(i).gameObject.activeSelf) Show(go.transform.GetChild(i).gameObject, depth + 1, sb);
		}

		// ---- what the tables build with ------------------------------------------------------

		/// <summary>A scene object the table builds (not a placeholder: a lookup that fails there fails).</summary>
		public static GameObject Obj(string name, GameObject parent = null, string tag = null)
		{
			GameObject go = new GameObject(name);
			if (tag != null) go.tag = tag;
			if (parent != null) go.transform.parent = parent.transform;
			return go;
		}

		/// <summary>A blank placeholder for art or a prefab that is not part of the project.</summary>
		public static GameObject Blank(string name, GameObject parent = null, string tag = null)
		{
			GameObject go = Engine.Placeholder(name, parent == null ? null : parent.transform);
			if (tag != null) go.tag = tag;
			return go;
		}

		/// <summary>A tween as the inspector sets it: its length, whether it plays at once, and the callback its end calls.</summary>
		public static T Tween<T>(GameObject go, float duration, EventDelegate.Callback finished = null, bool playing = false) where T : UITweener
		{
			T tw = go.GetComponent<T>() ?? go.AddComponent<T>();
			tw.duration = duration;
			tw.enabled = playing;
			if (finished != null) EventDelegate.Set(tw.onFinished, finished);
			return tw;
		}

		/// <summary>An animation event: the message is sent to the object the given time after it starts.</summary>
		public static void AnimationEvent(GameObject go, float time, string message)
		{
			AnimationClock clock = go.AddComponent<AnimationClock>();
			clock.time = time;
			clock.message = message;
		}

		public static GameObject Prefab(string path) { return (GameObject)Resources.Load(path); }
	}

	/// <summary>Stands for an animation clip's event: sends its message once the clip has played for its time.</summary>
	public class AnimationClock : MonoBehaviour
	{
		public float time;
		public string message;

		void Start() { Invoke("Fire", time); }
		void Fire() { gameObject.SendMessage(message); }
	}
}
