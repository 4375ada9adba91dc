// Stand-in for the Unity engine's player loop and scene loading: the host-facing calls that
// example/ and the tests use in place of the engine and its scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Invocation { public MonoBehaviour target; public string method; public float due; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<ScriptableObject> scriptables = new List<ScriptableObject>();
		static List<string> sceneNames = new List<string>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, AsyncOperation> pendingLoads = new Dictionary<string, AsyncOperation>();
		static int frame;
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>Registers the code that builds a scene's objects: it stands for the scene file.</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneNames.Add(name);
			scenes[name] = build;
		}

		/// <summary>Loads a scene at once, as the player does with its first scene.</summary>
		public static void LoadScene(string name) { load(name, false); }

		/// <summary>Clears the world: every object gone, PlayerPrefs read anew, plug-ins reset.</summary>
		public static void Clear()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) destroy(go);
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingLoads.Clear();
			Time.time = 0;
			Time.deltaTime = 0;
			Application.loadedLevelName = "";
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.lastURL = null;
			Application.lastExternalEval = null;
			PlayerPrefs.values = null;
			Input.axes.Clear();
			Input.keys.Clear();
			UICamera.currentTouch = null;
			UICamera.onScreenResize = null;
			AudioController.reset();
			Unibiller.reset();
			GoogleMobileAd.reset();
			GoogleUniversalAnalytics.Instance.reset();
			Holoville.HOTween.HOTween.tweens.Clear();
			foreach (ScriptableObject so in scriptables)
			{
				object fresh = Activator.CreateInstance(so.GetType());
				for (Type t = so.GetType(); t != typeof(ScriptableObject); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(so, f.GetValue(fresh));
			}
		}

		/// <summary>Runs one frame of the given length.</summary>
		public static void Frame(float seconds)
		{
			frame++;
			Time.deltaTime = seconds;
			// Time.time and deltaTime take the full frame length whatever Time.timeScale holds,
			// unlike Unity, where timeScale scales both.
			Time.time += seconds;
			foreach (var load in new List<KeyValuePair<string, AsyncOperation>>(pendingLoads))
			{
				pendingLoads.Remove(load.Key);
				Host.load(load.Key, true);
				load.Value.isDone = true;
			}
			Unibiller.deliver();
			GoogleMobileAd.deliver();
			List<MonoBehaviour> behaviours = live();
			foreach (MonoBehaviour b in behaviours) start(b);
			// FixedUpdate runs exactly once per Frame, whatever the frame length, unlike Unity,
			// which runs it on a fixed timestep and so zero, one or several times in a frame.
			foreach (MonoBehaviour b in behaviours)
				if (runs(b)) call(b, "FixedUpdate", null);
			foreach (MonoBehaviour b in behaviours)
				if (runs(b))
				{
					start(b);
					call(b, "Update", null);
				}
			Holoville.HOTween.HOTween.update(seconds);
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner.destroyed) coroutines.Remove(co);
				else if (frame >= co.resumeFrame && Time.time >= co.resumeAt - 0.0001f)
				{
					step(co);
					if (co.done) coroutines.Remove(co);
				}
			}
			foreach (Invocation inv in invokes.ToArray())
				if (Time.time >= inv.due - 0.0001f)
				{
					invokes.Remove(inv);
					if (!inv.target.destroyed) call(inv.target, inv.method, null);
				}
			foreach (Object obj in destroyQueue.ToArray()) destroy(obj);
			destroyQueue.Clear();
		}

		internal static AsyncOperation loadAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			pendingLoads[name] = op;
			return op;
		}

		static void load(string name, bool message)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.kept && (go.hideFlags & HideFlags.DontSave) == 0) destroy(go);
			Application.loadedLevelName = name;
			// A name never registered throws KeyNotFoundException here, after the old root objects
			// are already destroyed, unlike Unity, which logs an error and leaves the current
			// scene in place.
			scenes[name]();
			if (message)
				foreach (MonoBehaviour b in live())
					if (!b.destroyed) call(b, "OnLevelWasLoaded", new object[] { sceneNames.IndexOf(name) });
		}

		static List<MonoBehaviour> live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		static bool runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void start(MonoBehaviour b)
		{
			if (!b.started && runs(b))
			{
				b.started = true;
				call(b, "Start", null);
			}
		}

		internal static void step(Coroutine co)
		{
			if (!co.routine.MoveNext())
			{
				co.done = true;
				return;
			}
			// Any yielded value other than WaitForSeconds, an AsyncOperation or a nested coroutine
			// included, resumes on the next frame, unlike Unity, which waits for the load or the
			// inner coroutine to finish.
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeFrame = frame + 1;
			co.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
		}

		internal static void awake(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) awakeOne(c);
			foreach (Transform child in go.transform.children.ToArray()) awake(child.gameObject);
		}

		internal static void awakeOne(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			if (c is MonoBehaviour) call(c, "Awake", null);
		}

		/// <summary>Sends a lifecycle message to each awoken behaviour of go and its children.</summary>
		internal static void send(GameObject go, string message, bool enabledOnly)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && c.awoken && (!enabledOnly || ((Behaviour)c).enabled)) call(c, message, null);
			foreach (Transform child in go.transform.children.ToArray()) send(child.gameObject, message, enabledOnly);
		}

		internal static void destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				if (c is MonoBehaviour && c.awoken) call(c, "OnDestroy", null);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			if (go.activeInHierarchy) send(go, "OnDisable", true);
			send(go, "OnDestroy", false);
			markDestroyed(go);
			go.transform.parent = null;
		}

		static void markDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) markDestroyed(child.gameObject);
		}

		/// <summary>Calls a method by name, private and inherited ones included; false when there is none.</summary>
		internal static bool call(object target, string name, object[] args)
		{
			int count = args == null ? 0 : args.Length;
			var key = (target.GetType(), name, count);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length == count) method = m;
				methods[key] = method;
			}
			if (method == null) return false;
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				// An exception thrown inside a message leaves Frame and skips the rest of it,
				// unlike Unity, which logs the exception and goes on with the other behaviours.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		/// <summary>Instantiate's copy: the hierarchy, its components and their serialized fields.</summary>
		internal static GameObject copy(GameObject source)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component> sources = new List<Component>();
			GameObject clone = cloneTree(source, null, map, sources);
			foreach (Component c in sources)
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
						if (!f.IsNotSerialized) f.SetValue(map[c], copyValue(f.GetValue(c), map));
			awake(clone);
			return clone;
		}

		static GameObject cloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, _active = source._active };
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.eulerAngles = source.transform.eulerAngles;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType());
					copy.gameObject = go;
					go.components.Add(copy);
					map[c] = copy;
					sources.Add(c);
				}
			foreach (Transform child in source.transform.children.ToArray()) cloneTree(child.gameObject, go.transform, map, sources);
			return go;
		}

		static object copyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value is Delegate || value.GetType().IsValueType) return value;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			if (value is Array)
			{
				Array source = (Array)value, copy = Array.CreateInstance(value.GetType().GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(copyValue(source.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) copy.Add(copyValue(item, map));
				return copy;
			}
			if (value.GetType().IsSerializable)
			{
				object copy = Activator.CreateInstance(value.GetType());
				foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					f.SetValue(copy, copyValue(f.GetValue(value), map));
				return copy;
			}
			return value;
		}
	}
}
