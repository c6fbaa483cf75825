// Stand-in for the Unity engine's player loop: messages (Awake, OnEnable, Start, Update,
// OnDestroy, SendMessage), Invoke, coroutines, fixed-step time, Destroy at the end of the frame,
// Instantiate, blank placeholders for missing art and prefabs, the serialized-field defaults of a
// loaded scene or prefab, and scene loading. The host program (example/) builds the scenes and
// prefabs through SceneBuilder and PrefabBuilder and runs frames with Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public class Routine { internal MonoBehaviour owner; internal IEnumerator body; internal string name; internal float wakeAt; internal int wakeFrame; internal bool stopped; }
		class Timer { internal MonoBehaviour owner; internal string method; internal float at; }

		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> loading = new List<Component>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static int loadDepth;
		static string nextScene;

		/// <summary>Builds the named scene's objects; called inside a load, so Awake waits for the whole scene.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Builds the prefab for a Resources path, or answers null for a blank placeholder.</summary>
		public static Func<string, GameObject> PrefabBuilder;
		/// <summary>Receives every line the engine prints (Debug.Log, URLs, scene loads).</summary>
		public static Action<string> Output = Console.WriteLine;
		public static readonly List<string> Errors = new List<string>();
		public static string SceneName { get; private set; }
		public static int FrameCount { get; private set; }
		public static KeyCode? HeldKey;
		/// <summary>Called when a placeholder answers GetComponent by adding the component.</summary>
		public static Action<Component> PlaceholderAdded;
		internal static int AssetDepth;

		public static void Print(string line) { Output?.Invoke(line); }
		public static void Error(string line) { Errors.Add(line); Print("[error] " + line); }

		/// <summary>Forgets every object, timer and loaded resource: a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); loading.Clear(); routines.Clear(); timers.Clear(); doomed.Clear(); resources.Clear(); Errors.Clear();
			loadDepth = 0; AssetDepth = 0; nextScene = null; SceneName = null; FrameCount = 0; HeldKey = null;
			Time.time = 0f;
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		public static IEnumerable<GameObject> Live() { return objects.Where(go => !go.destroyed && !go.asset).ToList(); }

		// ---- building scenes and prefabs -------------------------------------------------------

		/// <summary>Objects made inside Asset() belong to a prefab, not to the scene.</summary>
		public static T Asset<T>(Func<T> build)
		{
			AssetDepth++;
			try { return Build(build); } finally { AssetDepth--; }
		}

		/// <summary>Runs a scene or prefab build: fields get their loaded defaults, then Awake runs.</summary>
		public static T Build<T>(Func<T> build)
		{
			loadDepth++;
			int from = loading.Count;
			T result;
			try { result = build(); }
			finally { loadDepth--; }
			List<Component> made = loading.Skip(from).ToList();
			loading.RemoveRange(from, loading.Count - from);
			foreach (Component c in made) if (c is MonoBehaviour) FillFields(c, c, c.gameObject);
			foreach (Component c in made) if (loadDepth > 0) loading.Add(c); else Wake(c);
			return result;
		}

		public static GameObject Placeholder(string name, Transform parent = null)
		{
			GameObject go = new GameObject(name) { placeholder = true };
			if (parent != null) { go.transform.parent = parent; go.asset = parent.gameObject.asset; }
			return go;
		}

		static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(HideInInspector), true) && !f.IsDefined(typeof(NonSerializedAttribute), true)
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		static IEnumerable<FieldInfo> FieldsOf(Type t, Type stop)
		{
			for (; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All)) yield return f;
		}

		// Unity's deserialiser leaves no serialized field null: GameObjects and components get a
		// blank placeholder named after the field, [Serializable] classes an instance, strings "",
		// arrays an empty array.
		static void FillFields(object target, Component owner, GameObject under)
		{
			Type stop = target is Component ? typeof(MonoBehaviour) : null;
			foreach (FieldInfo f in FieldsOf(target.GetType(), stop).Where(Serialized))
			{
				object v = f.GetValue(target);
				Type t = f.FieldType;
				if (v != null && !(v is Object && !(Object)v)) continue;
				// An empty GameObject or component field gets a new blank placeholder child here,
				// unlike Unity, where an unassigned object reference stays null; strings, arrays
				// and [Serializable] classes are filled as Unity fills them.
				if (t == typeof(string)) v = "";
				else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (t == typeof(GameObject)) v = Placeholder(f.Name, under.transform);
				else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) v = Placeholder(f.Name, under.transform).AddComponent(t);
				else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					v = Activator.CreateInstance(t);
					FillFields(v, owner, under);
				}
				else continue;
				f.SetValue(target, v);
			}
		}

		// ---- messages --------------------------------------------------------------------------

		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		// Methods of that name, most-derived class first, public or private.
		static MethodInfo[] Methods(Type t, string name)
		{
			if (!methods.TryGetValue((t, name), out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(object); k = k.BaseType)
					list.AddRange(k.GetMethods(All).Where(m => m.Name == name && !m.IsAbstract));
				methods[(t, name)] = found = list.ToArray();
			}
			return found;
		}

		// Calls the most-derived method of that name that fits the argument; a method without
		// parameters is still called when an argument is given. Answers false when none is there.
		static bool TryInvoke(object target, string name, object value, bool hasValue, out object result)
		{
			result = null;
			MethodInfo[] ms = Methods(target.GetType(), name);
			MethodInfo m = hasValue ? ms.FirstOrDefault(x => Fits(x, value, 1)) : null;
			m = m ?? ms.FirstOrDefault(x => Fits(x, null, 0));
			if (m == null) return false;
			object[] args = m.GetParameters().Select((p, i) => i == 0 && hasValue ? value : p.DefaultValue).ToArray();
			try { result = m.Invoke(target, args); }
			catch (TargetInvocationException e) { Error(target.GetType().Name + "." + name + ": " + e.InnerException); }
			return true;
		}

		static bool Fits(MethodInfo m, object value, int given)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length < given || ps.Skip(given).Any(p => !p.HasDefaultValue)) return false;
			return given == 0 || value == null ? !(given == 1 && ps[0].ParameterType.IsValueType) : ps[0].ParameterType.IsInstanceOfType(value);
		}

		internal static object Invoke(object target, string name, object value, bool hasValue)
		{
			if (!TryInvoke(target, name, value, hasValue, out object result))
				Error(target.GetType().Name + " has no method " + name);
			return result;
		}

		internal static void Call(Component c, string message)
		{
			if (c is MonoBehaviour) TryInvoke(c, message, null, false, out _);
		}

		/// <summary>GameObject.SendMessage; answers whether a component received it.</summary>
		public static bool SendMessage(GameObject go, string name, object value, bool hasValue, bool requireReceiver = true)
		{
			if (!go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.components.ToList())
				if (!c.destroyed && c is MonoBehaviour && TryInvoke(c, name, value, hasValue, out _)) received = true;
			if (!received && requireReceiver) Error("SendMessage " + name + " has no receiver! (" + go.name + ")");
			return received;
		}

		// ---- life cycle -----------------------------------------------------------------------

		internal static void Added(Component c)
		{
			if (loadDepth > 0) loading.Add(c);
			else Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.awoken || c.destroyed || c.gameObject.asset || !c.gameObject.activeInHierarchy) return;
			c.awoken = true;
			Call(c, "Awake");
			if (c is Behaviour && ((Behaviour)c).enabled && !c.destroyed) Call(c, "OnEnable");
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.transform.children.ToList())
				foreach (GameObject g in Tree(t.gameObject)) yield return g;
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (GameObject g in Tree(go).ToList())
				foreach (Component c in g.components.ToList())
				{
					if (active) { if (!c.awoken) Wake(c); else if (c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnEnable"); continue; }
					if (c is MonoBehaviour) foreach (Routine r in ((MonoBehaviour)c).routines) r.stopped = true;
					if (c.awoken && c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnDisable");
				}
		}

		static bool Running(Component c)
		{
			return !c.destroyed && c.awoken && !c.gameObject.asset && c is Behaviour && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy;
		}

		/// <summary>One frame: Start, Update, due Invokes and coroutines, then destroys and a pending scene load.</summary>
		public static void Frame()
		{
			List<Component> all = Live().SelectMany(go => go.components).ToList();
			foreach (Component c in all)
				if (!c.started && Running(c)) { c.started = true; Call(c, "Start"); }
			foreach (Component c in all)
				if (c.started && Running(c)) Call(c, "Update");
			foreach (Timer t in timers.Where(t => t.at <= Time.time + 1e-4f).ToList())
			{
				timers.Remove(t);
				if (!t.owner.destroyed) Invoke(t.owner, t.method, null, false);
			}
			// Unity resumes waiting coroutines in order of wake time, then of when they began to wait.
			foreach (Routine r in routines.OrderBy(r => r.wakeAt).ToList())
				if (!r.stopped && r.wakeFrame <= FrameCount && r.wakeAt <= Time.time + 1e-4f) Step(r);
			routines.RemoveAll(r => r.stopped);
			EndOfFrame();
			HeldKey = null;
			FrameCount++;
			Time.time += Time.deltaTime;
		}

		static void EndOfFrame()
		{
			while (doomed.Count > 0)
			{
				List<Object> now = doomed.ToList();
				doomed.Clear();
				foreach (Object o in now) DestroyNow(o);
			}
			if (nextScene != null)
			{
				string scene = nextScene;
				nextScene = null;
				foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.keep)) DestroyNow(go);
				SceneName = scene;
				Print("== scene " + scene);
				Build<object>(() => { SceneBuilder?.Invoke(scene); return null; });
			}
		}

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !doomed.Contains(obj)) doomed.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject)
			{
				GameObject go = (GameObject)obj;
				foreach (GameObject g in Tree(go).Reverse().ToList())
				{
					foreach (Component c in g.components.ToList()) DestroyComponent(c);
					g.destroyed = true;
				}
				go.transform.parent = null;
				objects.RemoveAll(g => g.destroyed);
			}
			else if (obj is Transform) DestroyNow(((Component)obj).gameObject);
			else if (obj is Component) { DestroyComponent((Component)obj); ((Component)obj).gameObject.components.Remove((Component)obj); }
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
			if (c is MonoBehaviour) foreach (Routine r in ((MonoBehaviour)c).routines) r.stopped = true;
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			while (go != null && go.transform.parent != null) go = go.transform.parent.gameObject;
			if (go != null) go.keep = true;
		}

		internal static void LoadLevel(string name) { nextScene = name; }

		// ---- Invoke and coroutines ------------------------------------------------------------

		internal static void Later(MonoBehaviour owner, string method, float time)
		{
			timers.Add(new Timer { owner = owner, method = method, at = Time.time + time });
		}

		internal static void CancelLater(MonoBehaviour owner, string method)
		{
			timers.RemoveAll(t => t.owner == owner && t.method == method);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
		{
			Routine r = new Routine { owner = owner, body = body, name = name };
			owner.routines.Add(r);
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		static void Step(Routine r)
		{
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Error((r.name ?? "coroutine") + " of " + r.owner.GetType().Name + ": " + e); more = false; }
			if (!more || r.stopped) { r.stopped = true; r.owner.routines.Remove(r); return; }
			WaitForSeconds w = r.body.Current as WaitForSeconds;
			// Only WaitForSeconds delays by time here; any other yielded value resumes on the next
			// frame. That includes a nested coroutine and WaitForEndOfFrame, unlike Unity, which
			// waits for a nested coroutine to finish and resumes WaitForEndOfFrame late in the
			// same frame.
			r.wakeAt = w != null ? Time.time + w.seconds : 0f;
			r.wakeFrame = FrameCount + 1;
			routines.Remove(r);
			routines.Add(r);
		}

		// ---- Instantiate ------------------------------------------------------------------------

		internal static Object Instantiate(Object original)
		{
			if (original is Component)
			{
				GameObject copy = (GameObject)Instantiate(((Component)original).gameObject);
				int i = ((Component)original).gameObject.components.IndexOf((Component)original);
				return copy.components[i];
			}
			if (!(original is GameObject))
			{
				// Any object other than a GameObject or component is copied as a fresh default
				// instance that keeps only the new name, unlike Unity's Instantiate, which also
				// copies the original's serialized data.
				Object o = (Object)Activator.CreateInstance(original.GetType());
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject root = CloneTree((GameObject)original, null, map);
			root.name = original.name + "(Clone)";
			// Every instance field declared below MonoBehaviour is copied here, including private
			// non-serialized fields, lists and delegates, with delegates rebound to the copied
			// objects. Unity's Instantiate copies only serialized fields and leaves the rest at
			// their initial values.
			foreach (KeyValuePair<object, object> pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform))
					foreach (FieldInfo f in FieldsOf(pair.Key.GetType(), typeof(Component)).Where(f => f.DeclaringType != typeof(MonoBehaviour)))
						f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
			foreach (GameObject g in Tree(root).ToList())
				foreach (Component c in g.components.ToList()) Added(c);
			return root;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			AssetDepth++;
			GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active, placeholder = source.placeholder };
			AssetDepth--;
			copy.asset = false;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.parent = parent;
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children.Where(t => !t.gameObject.destroyed))
				CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		// A field value as a copy holds it: references into the copied tree point at the copies.
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			if (v is Object) return v;
			if (v is Delegate)
			{
				Delegate d = (Delegate)v;
				return d.Target != null && map.TryGetValue(d.Target, out object t) ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d;
			}
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in (IList)v) list.Add(CopyValue(item, map));
				return list;
			}
			if (v.GetType().IsClass && v.GetType().Assembly == typeof(Engine).Assembly)
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
				map[v] = copy;
				foreach (FieldInfo f in FieldsOf(v.GetType(), null)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
				return copy;
			}
			return v;
		}

		// ---- resources --------------------------------------------------------------------------

		internal static Object Load(string path)
		{
			if (resources.TryGetValue(path, out Object found)) return found;
			Object o = Resources.LoadFile(path);
			// When no file exists at the path, a Sounds/ path gives a blank AudioClip and an Anim/
			// path a blank animator controller. Any other path gives the built prefab or a
			// placeholder. Unity's Resources.Load returns null for a missing path.
			if (o == null && path.StartsWith("Sounds/")) o = new AudioClip();
			if (o == null && path.StartsWith("Anim/")) o = new RuntimeAnimatorController();
			if (o == null)
				o = Asset(() => PrefabBuilder?.Invoke(path) ?? Placeholder(path.Split('/').Last()));
			o.name = path.Split('/').Last();
			return resources[path] = o;
		}

		internal static Type FindType(string name)
		{
			return typeof(Engine).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
		}
	}
}
