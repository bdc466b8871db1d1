// Stand-in for the Unity engine's player loop (UnityEngine): object life (Awake, OnEnable, Start, Update,
// LateUpdate, OnGUI, OnDisable, OnDestroy), coroutines, Invoke, messages, Instantiate, Destroy and scene loading.
// Host is the one class the engine does not have: the host program (example/, tests) registers the scene builders
// and prefabs, feeds input and steps the frames through it, as the engine's own player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Holds the lists of live objects, behaviours, coroutines, pending Invoke calls and delayed
	/// destroys, and the registered scene builders, in static state that Reset clears. A host calls
	/// Reset and RegisterScene (and MakePrefab for prefabs), then Start, then Step or Run for each
	/// frame. Step runs Start, Update, components' own updates, due Invoke calls, coroutines,
	/// LateUpdate, OnGUI and end-of-frame coroutines, then delayed destroys and any requested scene
	/// load. While a scene builder or Instantiate runs, a loading counter holds back Awake and
	/// OnEnable until the whole hierarchy exists. Instantiate copies public and SerializeField
	/// fields, and points references into the source hierarchy at their copies.
	/// </summary>
	public static class Host
	{
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<Behaviour> _behaviours = new List<Behaviour>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> _invokes = new List<InvokeCall>();
		static readonly List<KeyValuePair<Object, float>> _pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> _sceneBuilders = new Dictionary<string, Action>();
		static readonly List<string> _sceneOrder = new List<string>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static int _loading;
		static string _pendingScene;
		static AsyncOperation _pendingOperation;
		static bool _inFrame;

		class InvokeCall
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		/// <summary>The folder for PlayerPrefs and Application.persistentDataPath.</summary>
		public static string dataPath = Path.Combine(Environment.CurrentDirectory, "save");
		/// <summary>The game's Resources folder, shipped beside the program.</summary>
		public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>Set by Application.Quit.</summary>
		public static bool quitRequested;

		/// <summary>Registers the builder of a scene; the build settings' scene index is the order of registration.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			if (!_sceneBuilders.ContainsKey(name)) _sceneOrder.Add(name);
			_sceneBuilders[name] = builder;
		}

		/// <summary>Makes a hierarchy a prefab: an asset outside the scene that only Instantiate copies.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (Transform t in go.transform.SelfAndDescendants())
			{
				t.gameObject._isAsset = true;
				_objects.Remove(t.gameObject);
				foreach (Component c in t.gameObject._components) if (c is Behaviour) _behaviours.Remove((Behaviour)c);
			}
			return go;
		}

		/// <summary>Forgets every object, scene and setting: a fresh engine, as when the player starts.</summary>
		public static void Reset()
		{
			foreach (GameObject go in _objects.ToList()) if (!go._destroyed && go.transform.parent == null) Safe(() => DestroyGameObject(go));
			if (Resetting != null) Resetting();
			_objects.Clear(); _behaviours.Clear(); _coroutines.Clear(); _invokes.Clear(); _pendingDestroy.Clear();
			_sceneBuilders.Clear(); _sceneOrder.Clear();
			_loading = 0; _pendingScene = null; _pendingOperation = null; _inFrame = false; quitRequested = false;
			Time.Reset();
			Input.Reset();
			GUI.drawn.Clear(); GUI.pressed = null;
			Application.loadedLevelName = "";
			PlayerPrefs.Reload();
		}

		/// <summary>Raised by Reset, for the stand-ins that keep state of their own.</summary>
		public static event Action Resetting;

		/// <summary>Loads the first scene, as the player does at start. The player writes numbers and dates in the invariant
		/// culture, whatever the device's language (Application.systemLanguage).</summary>
		public static void Start(string scene)
		{
			System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
			LoadScene(scene);
		}

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Step(float dt)
		{
			_inFrame = true;
			Time.Advance(dt);
			Input.BeginFrame();
			foreach (Behaviour b in Snapshot()) if (Runs(b) && !b._started) CallStart(b);
			foreach (Behaviour b in Snapshot()) if (Runs(b) && b._started) Call(b, "Update");
			foreach (GameObject go in _objects.ToList())
				if (go.activeInHierarchy) foreach (Component c in go._components.ToList()) Safe(() => c.EngineUpdate(Time.deltaTime));
			RunInvokes();
			RunCoroutines(false);
			foreach (Behaviour b in Snapshot()) if (Runs(b) && b._started) Call(b, "LateUpdate");
			GUI.drawn.Clear();
			foreach (Behaviour b in Snapshot()) if (Runs(b) && b._started) Call(b, "OnGUI");
			GUI.pressed = null;
			RunCoroutines(true);
			EndFrame();
			_inFrame = false;
		}

		/// <summary>Runs frames of dt seconds until the given real time has passed.</summary>
		public static void Run(float seconds, float dt = 1f / 30f)
		{
			float end = Time.realtimeSinceStartup + seconds;
			while (Time.realtimeSinceStartup < end - 1e-5f && !quitRequested) Step(dt);
		}

		static void EndFrame()
		{
			foreach (var p in _pendingDestroy.ToList())
				if (p.Value <= Time.time) { _pendingDestroy.Remove(p); DestroyNow(p.Key); }
			if (_pendingScene != null)
			{
				string scene = _pendingScene; AsyncOperation op = _pendingOperation;
				_pendingScene = null; _pendingOperation = null;
				LoadScene(scene);
				if (op != null) op.isDone = true;
			}
		}

		static List<Behaviour> Snapshot() { return _behaviours.ToList(); }
		static bool Runs(Behaviour b) { return !b._destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void CallStart(Behaviour b)
		{
			b._started = true;
			object r = Call(b, "Start");
			if (r is IEnumerator && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, (IEnumerator)r, "Start");
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo m;
			if (_methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			_methods[key] = m;
			return m;
		}

		/// <summary>Calls a message with no argument; an exception is logged and the loop goes on, as in the engine.</summary>
		internal static object Call(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name, 0);
			if (m == null) return null;
			return Invoke(c, m, new object[0]);
		}

		static object Invoke(Component c, MethodInfo m, object[] args)
		{
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		static void Safe(Action a)
		{
			try { a(); } catch (Exception e) { Debug.LogException(e); }
		}

		internal static bool Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go._components.ToList())
			{
				if (!(c is MonoBehaviour) || c._destroyed) continue;
				MethodInfo m0 = FindMethod(c.GetType(), name, 0), m1 = FindMethod(c.GetType(), name, 1);
				Type pt = m1 == null ? null : m1.GetParameters()[0].ParameterType;
				if (m1 != null && hasValue && value != null && pt.IsInstanceOfType(value)) Invoke(c, m1, new[] { value });
				else if (m0 != null) Invoke(c, m0, new object[0]);
				else if (m1 != null && value == null) Invoke(c, m1, new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null });
				else continue;
				received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver on " + go.name);
			return received;
		}

		/// <summary>Sends a message to every live, active object (application pause and focus, level loaded).</summary>
		public static void SendToAll(string name, object value)
		{
			foreach (GameObject go in _objects.ToList()) if (!go._destroyed) Send(go, name, value, true, SendMessageOptions.DontRequireReceiver);
		}

		// ---- objects ----

		internal static void Register(GameObject go) { _objects.Add(go); }
		internal static IEnumerable<GameObject> LiveObjects() { return _objects.Where(g => !g._destroyed).ToList(); }

		internal static List<Object> FindLive(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go._components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			InitSerialized(c, 0);
			c._gameObject = go;
			go._components.Add(c);
			if (c is Behaviour && !go._isAsset) _behaviours.Add((Behaviour)c);
			if (_loading == 0 && !go._isAsset && go.activeInHierarchy) Awaken(c);
			return c;
		}

		static void Awaken(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b._destroyed) return;
			if (!b._awoken)
			{
				b._awoken = true;
				Call(b, "Awake");
			}
			if (!b._destroyed && b.enabled && !b._onEnableCalled && b.gameObject.activeInHierarchy)
			{
				b._onEnableCalled = true;
				Call(b, "OnEnable");
			}
		}

		static void Disable(Behaviour b)
		{
			if (!b._onEnableCalled) return;
			b._onEnableCalled = false;
			Call(b, "OnDisable");
		}

		internal static void RefreshEnabled(Behaviour b)
		{
			if (_loading > 0 || b.gameObject == null || b.gameObject._isAsset || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Awaken(b); else Disable(b);
		}

		/// <summary>Applies a change of activation and sends Awake/OnEnable or OnDisable to what it turns on or off.</summary>
		internal static void ChangeActive(GameObject go, Action change)
		{
			var before = go.transform.SelfAndDescendants().Select(t => t.gameObject).ToDictionary(g => g, g => g.activeInHierarchy);
			change();
			if (_loading > 0 || go._isAsset) return;
			foreach (var p in before)
			{
				GameObject g = p.Key;
				bool now = g.activeInHierarchy;
				if (now == p.Value) continue;
				foreach (Component c in g._components.ToList())
				{
					Behaviour b = c as Behaviour;
					if (b == null) continue;
					if (now) Awaken(b);
					else
					{
						Disable(b);
						if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, x => true);
					}
				}
			}
		}

		internal static void Keep(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject._keep = true;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject) { DestroyGameObject((GameObject)obj); return; }
			Component c = obj as Component;
			if (c == null) { obj._destroyed = true; return; }
			if (c is Transform) { DestroyGameObject(c.gameObject); return; }
			DestroyComponent(c);
			c.gameObject._components.Remove(c);
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go._destroyed) return;
			foreach (Transform child in go.transform._children.ToList()) DestroyGameObject(child.gameObject);
			foreach (Component c in go._components.ToList()) if (!(c is Transform)) DestroyComponent(c);
			go.transform.DetachFromParent();
			go._destroyed = true;
			go.transform._destroyed = true;
			_objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c._destroyed) return;
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				Disable(b);
				if (b._awoken) Call(b, "OnDestroy");
				_behaviours.Remove(b);
				if (b is MonoBehaviour)
				{
					StopCoroutines((MonoBehaviour)b, x => true);
					CancelInvoke((MonoBehaviour)b, null);
				}
			}
			c._destroyed = true;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (srcGo == null) return original.CloneAsset();

			var map = new Dictionary<Object, Object>();
			_loading++;
			GameObject copy;
			try
			{
				copy = CopyHierarchy(srcGo.transform, null, map);
				foreach (var p in map.ToList())
					if (p.Key is Component) CopyFields(p.Key, p.Value, map);
				copy.name = srcGo.name + "(Clone)";
				Transform t = copy.transform;
				if (position.HasValue) t.position = position.Value;
				if (rotation.HasValue) t.rotation = rotation.Value;
			}
			finally { _loading--; }
			if (_loading == 0) AwakenTree(copy);
			return map[original];
		}

		static GameObject CopyHierarchy(Transform src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go._activeSelf = src.gameObject._activeSelf;
			go.tag = src.gameObject.tag;
			go.layer = src.gameObject.layer;
			map[src.gameObject] = go;
			map[src] = go.transform;
			if (parent != null) { go.transform.DetachFromParent(); parent._children.Add(go.transform); SetParentField(go.transform, parent); }
			foreach (Component c in src.gameObject._components)
			{
				if (c is Transform) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				InitSerialized(nc, 0);
				nc._gameObject = go;
				go._components.Add(nc);
				if (nc is Behaviour) _behaviours.Add((Behaviour)nc);
				map[c] = nc;
			}
			foreach (Transform child in src._children) CopyHierarchy(child, go.transform, map);
			return go;
		}

		static readonly FieldInfo _parentField = typeof(Transform).GetField("_parent", BindingFlags.Instance | BindingFlags.NonPublic);
		static void SetParentField(Transform t, Transform p) { _parentField.SetValue(t, p); }

		/// <summary>Copies what the engine serialises: public and [SerializeField] fields (every field of the engine's own
		/// types), with references into the copied hierarchy pointing at the copies.</summary>
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialised(f, engineType)) continue;
					object v;
					if (TryCopyValue(f.FieldType, f.GetValue(src), map, out v)) f.SetValue(dst, v);
				}
			}
		}

		static bool Serialised(FieldInfo f, bool engineType)
		{
			return !f.IsNotSerialized && !f.IsInitOnly && !f.IsLiteral && (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		/// <summary>What the engine's serialiser gives a new object: no serialised string, array, list or serialisable
		/// class is null.</summary>
		static void InitSerialized(object o, int depth)
		{
			if (depth > 6) return;
			for (Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (t.Namespace == "UnityEngine") continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialised(f, false) || f.GetValue(o) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(o, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1 && Serialisable(ft.GetElementType())) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Serialisable(ft.GetGenericArguments()[0])) f.SetValue(o, Activator.CreateInstance(ft));
					else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && Serialisable(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						object v = Activator.CreateInstance(ft);
						InitSerialized(v, depth + 1);
						f.SetValue(o, v);
					}
				}
			}
		}

		static bool TryCopyValue(Type type, object value, Dictionary<Object, Object> map, out object result)
		{
			result = value;
			if (value == null) return type.IsClass || type.IsInterface;
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object o;
				if (map.TryGetValue((Object)value, out o)) result = o;
				return true;
			}
			if (typeof(Delegate).IsAssignableFrom(type)) return false;
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				Type et = type.GetElementType();
				if (!Serialisable(et)) return false;
				Array src = (Array)value, dst = Array.CreateInstance(et, src.Length);
				for (int i = 0; i < src.Length; i++)
				{
					object e;
					if (TryCopyValue(et, src.GetValue(i), map, out e)) dst.SetValue(e, i);
				}
				result = dst;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = type.GetGenericArguments()[0];
				if (!Serialisable(et)) return false;
				IList src = (IList)value, dst = (IList)Activator.CreateInstance(type);
				foreach (object item in src)
				{
					object e;
					dst.Add(TryCopyValue(et, item, map, out e) ? e : null);
				}
				result = dst;
				return true;
			}
			if (type.IsValueType) return true;
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(type);
				CopyFields(value, copy, map);
				result = copy;
				return true;
			}
			return false;
		}

		static bool Serialisable(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
				|| (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));
		}

		static void AwakenTree(GameObject root)
		{
			foreach (Transform t in root.transform.SelfAndDescendants().ToList())
				if (t.gameObject.activeInHierarchy) foreach (Component c in t.gameObject._components.ToList()) Awaken(c);
		}

		// ---- scenes ----

		internal static int SceneIndex(string name) { return _sceneOrder.IndexOf(name); }

		internal static AsyncOperation RequestScene(string name)
		{
			if (name == null || !_sceneBuilders.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			_pendingScene = name;
			_pendingOperation = new AsyncOperation();
			AsyncOperation op = _pendingOperation;
			if (!_inFrame) EndFrame();
			return op;
		}

		static void LoadScene(string name)
		{
			Action builder;
			if (!_sceneBuilders.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in _objects.ToList())
				if (!go._destroyed && go.transform.parent == null && !go._keep) DestroyGameObject(go);
			foreach (var p in _pendingDestroy.ToList()) if (p.Key == null) _pendingDestroy.Remove(p);
			int first = _objects.Count;
			_loading++;
			try { builder(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { _loading--; }
			Application.loadedLevelName = name;
			Application.loadedLevel = SceneIndex(name);
			foreach (GameObject go in _objects.Skip(first).ToList())
				if (!go._destroyed && go.activeInHierarchy) foreach (Component c in go._components.ToList()) Awaken(c);
			SendToAll("OnLevelWasLoaded", Application.loadedLevel);
		}

		// ---- coroutines and Invoke ----

		internal static IEnumerator CallForRoutine(MonoBehaviour owner, string methodName, object value)
		{
			MethodInfo m = FindMethod(owner.GetType(), methodName, value == null ? 0 : 1) ?? FindMethod(owner.GetType(), methodName, 1);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { value };
			return Invoke(owner, m, args) as IEnumerator;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, methodName = methodName };
			c.stack.Push(routine);
			_coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in _coroutines.Where(x => x.owner == owner && which(x)).ToList())
			{
				c.done = true;
				_coroutines.Remove(c);
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in _coroutines.ToList())
			{
				if (c.done) continue;
				if ((c.waitFor is WaitForEndOfFrame) != endOfFrame) continue;
				if (!Ready(c)) continue;
				Advance(c);
			}
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waitFor;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		/// <summary>Runs a coroutine up to its next yield.</summary>
		static void Advance(Coroutine c)
		{
			while (!c.done && c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					c.stack.Clear();
				}
				if (c.done) return;
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.waitFor = y;
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			c.done = true;
			_coroutines.Remove(c);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			_invokes.Add(new InvokeCall { owner = owner, method = method, at = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			_invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeCall i in _invokes.OrderBy(x => x.at).ToList())
			{
				if (i.at > Time.time || !_invokes.Contains(i)) continue;
				if (i.owner._destroyed) { _invokes.Remove(i); continue; }
				_invokes.Remove(i);
				Call(i.owner, i.method);
			}
		}

		// ---- host input ----

		/// <summary>Presses a key for this frame and releases it at the next.</summary>
		public static void PressKey(KeyCode key) { Input.QueueKey(key); }
		/// <summary>The touches the next frame reports (none: the finger is up).</summary>
		public static void SetTouches(params Touch[] touches) { Input.QueueTouches(touches); }
		public static void SetAcceleration(Vector3 a) { Input.acceleration = a; }
		/// <summary>The finger presses the immediate-mode GUI button with this text in the next frame's OnGUI pass.</summary>
		public static void PressGUIButton(string text) { GUI.pressed = text; }
		/// <summary>The texts the last OnGUI pass drew (labels, buttons, text areas).</summary>
		public static IList<string> GUITexts { get { return GUI.drawn.AsReadOnly(); } }
		/// <summary>Sends the application's pause or focus change to every object, as the device does.</summary>
		public static void Pause(bool paused)
		{
			SendToAll("OnApplicationPause", paused);
			SendToAll("OnApplicationFocus", !paused);
		}
		/// <summary>Ends the application: OnApplicationQuit to every object, prefs written.</summary>
		public static void Quit()
		{
			SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
			quitRequested = true;
		}
	}
}
