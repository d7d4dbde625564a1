// The engine's part, played by the host: objects, the frame loop, coroutines, simulated time and scene
// requests. The host (the example, or a test) drives it with Reset, Frame, Run and RunUntil.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Plays the engine's part for a host with no engine behind it. It keeps every GameObject,
	/// running coroutine, queued destruction and requested scene, and each call to Frame advances
	/// them in the order the engine uses. Scripts' Awake, OnEnable, OnDisable, Start, Update and
	/// OnDestroy are found and called by name. Instantiate is done by deep-copying an object tree
	/// and pointing references inside it at the copies. Reset clears all this state and reseeds the
	/// random source, so a test can start again from the same point.
	/// </summary>
	public static class Engine
	{
		/// <summary>Simulated seconds per frame; every run repeats exactly.</summary>
		public const float FrameTime = 1f / 30f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<(string name, bool additive, AsyncOperation operation)> pendingScenes = new List<(string, bool, AsyncOperation)>();
		static bool makingPrefab;
		internal static string buildingScene;
		static string activeScene;
		/// <summary>
		/// Seeded with 0 here and again in Reset, so every run draws the same numbers, unlike
		/// Unity, whose Random starts from a different seed each run.
		/// </summary>
		internal static System.Random random = new System.Random(0);

		public static float Time { get; private set; }

		public static int FrameCount { get; private set; }

		/// <summary>Every scene asked for, in order.</summary>
		public static readonly List<string> ScenesRequested = new List<string>();

		/// <summary>The scene loaded last.</summary>
		public static string LoadedScene { get; private set; }

		/// <summary>What builds a scene's objects, by scene name; scenes themselves are engine assets.</summary>
		public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();

		public static readonly List<string> OpenedUrls = new List<string>();

		public static bool QuitRequested { get; internal set; }

		/// <summary>Exceptions thrown by scripts; the engine logs them and goes on, as the real one does.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static IEnumerable<GameObject> Objects
		{
			get { return objects.Where(o => !o.destroyed).ToArray(); }
		}

		public static void Reset()
		{
			foreach (var go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingScenes.Clear();
			Time = 0f;
			FrameCount = 0;
			ScenesRequested.Clear();
			LoadedScene = null;
			activeScene = null;
			SceneBuilders.Clear();
			OpenedUrls.Clear();
			QuitRequested = false;
			Exceptions.Clear();
			random = new System.Random(0);
			UnityEngine.Resources.Prefabs.Clear();
			Input.Reset();
		}

		/// <summary>One frame: Start where due, Update, coroutines, destruction, then a scene asked for.</summary>
		public static void Frame()
		{
			// Time moves on by exactly FrameTime each frame, however long the frame really took,
			// unlike Unity, whose time follows the clock.
			Time += FrameTime;
			FrameCount++;
			var scripts = Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
			foreach (var m in scripts)
				if (!m.started && m.isActiveAndEnabled)
				{
					m.started = true;
					if (Invoke(m, "Start") is IEnumerator routine)
						StartCoroutine(m, routine, "Start");
				}
			foreach (var m in scripts)
				if (m.started && m.isActiveAndEnabled)
					Invoke(m, "Update");
			foreach (var co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (!co.owner || (co.owner.gameObject != null && !co.owner.gameObject.activeInHierarchy))
					co.done = true;
				else if (Ready(co))
					Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (var o in destroyQueue.ToArray())
				DestroyNow(o);
			destroyQueue.Clear();
			foreach (var scene in pendingScenes.ToArray())
				LoadNow(scene.name, scene.additive, scene.operation);
			pendingScenes.Clear();
		}

		public static void Run(float seconds)
		{
			float end = Time + seconds - FrameTime / 2f;
			while (Time < end)
				Frame();
		}

		/// <summary>Runs frames until the condition holds or the simulated time runs out; says which.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			float end = Time + maxSeconds;
			while (!condition())
			{
				if (Time >= end)
					return false;
				Frame();
			}
			return true;
		}

		internal static void Register(GameObject go)
		{
			if (makingPrefab)
				return;
			go.scene = buildingScene ?? activeScene;
			objects.Add(go);
		}

		/// <summary>Runs a prefab's maker: what it makes belongs to no scene, and no script of it wakes.</summary>
		internal static Object MakePrefab(Func<Object> make)
		{
			makingPrefab = true;
			try
			{
				return make();
			}
			finally
			{
				makingPrefab = false;
			}
		}

		internal static AsyncOperation RequestScene(string name, bool additive = false)
		{
			ScenesRequested.Add(name);
			var operation = new AsyncOperation();
			pendingScenes.Add((name, additive, operation));
			return operation;
		}

		static void LoadNow(string name, bool additive, AsyncOperation operation)
		{
			if (!additive)
				foreach (var go in Objects)
					if (go.transform.parent == null && !go.keptOnLoad)
						DestroyNow(go);
			LoadedScene = name;
			if (!additive)
				activeScene = name;
			buildingScene = name;
			try
			{
				if (SceneBuilders.TryGetValue(name, out var build))
					build();
			}
			finally
			{
				buildingScene = null;
			}
			operation.isDone = true;
		}

		/// <summary>Destroys the root objects that the named scene's load made; false when there are none.</summary>
		internal static bool UnloadScene(string name)
		{
			var roots = Objects.Where(go => go.transform.parent == null && go.scene == name).ToArray();
			foreach (var go in roots)
				DestroyNow(go);
			return roots.Length > 0;
		}

		// ---- activation: Awake, OnEnable, OnDisable ----

		internal static Dictionary<Behaviour, bool> ActiveStates(GameObject root)
		{
			var states = new Dictionary<Behaviour, bool>();
			Collect(root, states);
			return states;
		}

		static void Collect(GameObject go, Dictionary<Behaviour, bool> states)
		{
			foreach (var b in go.components.OfType<Behaviour>())
				states[b] = b.isActiveAndEnabled;
			foreach (var child in go.transform.children.ToArray())
				Collect(child.gameObject, states);
		}

		internal static void ActivationChanged(Dictionary<Behaviour, bool> before)
		{
			foreach (var pair in before)
				ActivationChanged(pair.Key, pair.Value);
		}

		internal static void ActivationChanged(Behaviour b, bool wasActive)
		{
			var m = b as MonoBehaviour;
			if (m == null || m.gameObject == null || makingPrefab)
				return;
			if (!m.awoken && m.gameObject.activeInHierarchy)
			{
				m.awoken = true;
				Invoke(m, "Awake");
			}
			bool now = m.isActiveAndEnabled;
			if (now && !wasActive)
				Invoke(m, "OnEnable");
			else if (!now && wasActive)
				Invoke(m, "OnDisable");
		}

		/// <summary>Calls a script's method by name, public or not; an exception is logged, not thrown.</summary>
		internal static object Invoke(MonoBehaviour target, string methodName)
		{
			for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
					null, Type.EmptyTypes, null);
				if (method == null)
					continue;
				try
				{
					return method.Invoke(target, null);
				}
				catch (TargetInvocationException e)
				{
					LogException(e.InnerException);
					return null;
				}
			}
			return null;
		}

		/// <summary>SendMessage's call: the method that takes the value, else the one that takes nothing; says whether one was found.</summary>
		internal static bool Invoke(MonoBehaviour target, string methodName, object value)
		{
			for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var parameters = method.GetParameters();
					if (method.Name != methodName || parameters.Length > 1 || (parameters.Length == 1 && value == null))
						continue;
					try
					{
						method.Invoke(target, parameters.Length == 1 ? new[] { value } : null);
					}
					catch (TargetInvocationException e)
					{
						LogException(e.InnerException);
					}
					return true;
				}
			return false;
		}

		internal static void LogException(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine(e);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			if (routine == null)
			{
				co.done = true;
				return co;
			}
			Advance(co);
			if (!co.done)
				coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (var co in coroutines)
				if (co.owner == owner && co.methodName == methodName)
					co.done = true;
		}

		static void Advance(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				LogException(e);
				co.done = true;
				return;
			}
			co.waitingFor = co.routine.Current;
			if (co.waitingFor is WaitForSeconds wait)
				co.resumeAt = Time + wait.seconds;
		}

		static bool Ready(Coroutine co)
		{
			switch (co.waitingFor)
			{
				case WaitForSeconds _:
					return Time >= co.resumeAt - FrameTime / 2f;
				case Coroutine inner:
					return inner.done;
				case WWW www:
					www.WaitUntilDone();
					return true;
				case AsyncOperation operation:
					return operation.isDone;
				default:
					return true;
			}
		}

		// ---- destruction ----

		internal static void DestroyLater(Object obj)
		{
			if (obj && !destroyQueue.Contains(obj))
				destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (var c in go.components.ToArray())
					DestroyComponent(c);
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component component && !(obj is Transform))
			{
				DestroyComponent(component);
				component.gameObject.components.Remove(component);
			}
			else
				obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour m)
			{
				if (m.isActiveAndEnabled)
					Invoke(m, "OnDisable");
				if (m.awoken)
					Invoke(m, "OnDestroy");
			}
			c.destroyed = true;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original)
		{
			var component = original as Component;
			if (!(original is GameObject) && component == null)
				return original.ShallowCopy();
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(component == null ? (GameObject)original : component.gameObject, map);
			copy.name += "(Clone)";
			return map[original];
		}

		/// <summary>
		/// A deep copy of the object, its children and their components, with references inside the
		/// copied tree pointing at the copies. The copy is a root object.
		/// </summary>
		static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
		{
			var copy = CopyObjects(original, null, map);
			foreach (var pair in map)
				if (pair.Value is MonoBehaviour)
					Remap(pair.Value, map);
			var before = ActiveStates(copy).ToDictionary(p => p.Key, p => false);
			ActivationChanged(before);
			return copy;
		}

		static GameObject CopyObjects(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name);
			if (!original.activeSelf)
				copy.SetActive(false);
			if (original.transform is RectTransform rect)
				((RectTransform)copy.AddComponent(typeof(RectTransform))).sizeDelta = rect.sizeDelta;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.eulerAngles = original.transform.eulerAngles;
			if (parent != null)
			{
				copy.transform.SetParent(parent, false);
			}
			foreach (var c in original.components)
			{
				if (c is Transform || !c)
					continue;
				var cc = (Component)c.ShallowCopy();
				cc.gameObject = copy;
				if (cc is MonoBehaviour m)
				{
					m.awoken = false;
					m.started = false;
				}
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (var child in original.transform.children.ToArray())
				CopyObjects(child.gameObject, copy.transform, map);
			return copy;
		}

		static void Remap(Object copy, Dictionary<Object, Object> map)
		{
			for (var t = copy.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var value = f.GetValue(copy);
					if (value is Object o && map.TryGetValue(o, out var mapped))
						f.SetValue(copy, mapped);
					else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
					{
						var copied = (Array)array.Clone();
						for (int i = 0; i < copied.Length; i++)
							if (copied.GetValue(i) is Object e && map.TryGetValue(e, out var m))
								copied.SetValue(m, i);
						f.SetValue(copy, copied);
					}
					else if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
					{
						var copied = (IList)Activator.CreateInstance(value.GetType());
						foreach (var e in list)
							copied.Add(e is Object eo && map.TryGetValue(eo, out var m) ? m : e);
						f.SetValue(copy, copied);
					}
				}
		}
	}
}
