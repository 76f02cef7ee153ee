// Unity エンジンの代役 (stand-in): エンジンの実行部。Player (ホスト) がシーンを登録し、フレームを回す。
// メッセージ (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnGUI ...)、
// コルーチン、破棄、シーンの読み込みをここで行う。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 60f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		static string pendingScene;

		/// <summary>true の間に作る GameObject はプレハブ (アセット): シーンに入らず、メッセージも受けない。</summary>
		public static bool BuildingAssets;
		internal static bool Cloning;
		public static string SceneName { get; private set; }
		public static int FrameCount { get; private set; }

		internal static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed); } }
		public static IEnumerable<GameObject> AllObjects { get { return Objects.ToArray(); } }

		internal static void Register(GameObject g)
		{
			if (!g.isAsset) objects.Add(g);
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject g in Objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static Component CreateComponent(Type type, GameObject g)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = g;
			g.components.Add(c);
			if (c is MonoBehaviour mb && !g.isAsset) behaviours.Add(mb);
			return c;
		}

		/// <summary>アクティブなら Awake と OnEnable を送る (まだなら)。</summary>
		internal static void Awaken(Component c)
		{
			if (c.awoken || c.owner.isAsset || !c.owner.activeInHierarchy) return;
			c.awoken = true;
			if (c is MonoBehaviour mb)
			{
				Call(mb, "Awake");
				if (mb.enabled && !mb.destroyed && mb.owner.activeInHierarchy) Call(mb, "OnEnable");
			}
		}

		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			if (g.isAsset || Cloning) return;
			foreach (GameObject o in Hierarchy(g))
			{
				foreach (Component c in o.components.ToArray())
				{
					if (nowActive)
					{
						if (!c.awoken) Awaken(c);
						else if (c is MonoBehaviour mb && mb.enabled) Call(mb, "OnEnable");
					}
					else if (c is MonoBehaviour mb && c.awoken)
					{
						if (mb.enabled) Call(mb, "OnDisable");
						StopCoroutines(mb);
					}
				}
			}
		}

		/// <summary>g と、g と同じくアクティブ状態の変わった子孫 (自分で非アクティブな子は除く)。</summary>
		static IEnumerable<GameObject> Hierarchy(GameObject g)
		{
			yield return g;
			foreach (Transform t in g.transform)
				if (t.gameObject.activeSelf)
					foreach (GameObject o in Hierarchy(t.gameObject)) yield return o;
		}

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform t in g.transform)
				foreach (GameObject o in Tree(t.gameObject)) yield return o;
		}

		// ---- メッセージ ----
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
				if (found != null) break;
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>名前でメソッドを呼ぶ (無ければ false)。IEnumerator を返すならコルーチンとして始める。</summary>
		public static bool Call(MonoBehaviour b, string name, params object[] args)
		{
			if (b.destroyed) return false;
			MethodInfo m = FindMethod(b.GetType(), name, args.Length);
			if (m == null && args.Length == 1) m = FindMethod(b.GetType(), name, 0);
			if (m == null) return false;
			object result;
			try
			{
				result = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return true;
			}
			if (result is IEnumerator routine) StartCoroutine(b, routine);
			return true;
		}

		/// <summary>OS からのメッセージ (OnApplicationPause など) をアクティブな全ての MonoBehaviour に。</summary>
		public static void Broadcast(string name, params object[] args)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.awoken && b.owner.activeInHierarchy) Call(b, name, args);
		}

		// ---- コルーチン ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner) co.done = true;
		}

		static void Advance(Coroutine co)
		{
			if (co.done) return;
			if (co.owner.destroyed || !co.owner.owner.activeInHierarchy) { co.done = true; return; }
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more) { co.done = true; return; }
			co.waiting = co.routine.Current;
			if (co.waiting is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.waiting;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt - 1e-5f;
			if (w is Coroutine inner) return inner.done;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && Ready(co, endOfFrame)) Advance(co);
			coroutines.RemoveAll(c => c.done);
		}

		// ---- 破棄 ----
		internal static void QueueDestroy(Object o, float delay)
		{
			if ((object)o == null) return;
			destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (GameObject x in Tree(g).Reverse().ToArray())
				{
					foreach (Component c in x.components.ToArray()) DestroyComponent(c);
					x.destroyed = true;
				}
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				objects.RemoveAll(x => x.destroyed);
			}
			else if (o is Component c) DestroyComponent(c);
			else o.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb && mb.awoken)
			{
				if (mb.enabled && mb.owner.activeInHierarchy) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
				StopCoroutines(mb);
			}
			c.destroyed = true;
			if (c is MonoBehaviour b) behaviours.Remove(b);
		}

		// ---- シーン ----
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		internal static void RequestScene(string name) { pendingScene = name; }

		/// <summary>残すもの (DontDestroyOnLoad) 以外を破棄して、登録されたシーンを作る。</summary>
		public static void LoadScene(string name)
		{
			pendingScene = null;
			foreach (GameObject g in Objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray()) DestroyNow(g);
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded");
				return;
			}
			SceneName = name;
			Console.WriteLine("[scene] " + name);
			// シーンのファイルを読むように: 全部を組み立て、値を入れてから Awake と OnEnable を送る
			Cloning = true;
			int first = objects.Count;
			try
			{
				build();
			}
			finally
			{
				Cloning = false;
			}
			foreach (GameObject g in objects.Skip(first).Where(g => !g.destroyed && g.activeInHierarchy).ToArray())
				foreach (Component c in g.components.ToArray()) Awaken(c);
		}

		/// <summary>全てを消して、最初の状態に戻す (テスト用に一つのプロセスで何度も始めるため)。</summary>
		public static void Reset()
		{
			foreach (GameObject g in Objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(g);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			Time.Reset();
			Input.Reset();
			Physics2D.Reset();
			AudioSource.ResetAll();
			Resources.Reset();
			FrameCount = 0;
		}

		// ---- フレーム ----
		/// <summary>1 フレームを進める。dt は普通 1/60 秒 (ホストはもっと長いフレームも回せる)。</summary>
		public static void Step(float dt = FrameTime)
		{
			Time.BeginFrame(dt);
			Input.BeginFrame();
			if (pendingScene != null) LoadScene(pendingScene);
			AsyncOperation.Poll();

			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.started || !b.awoken || b.destroyed || !b.enabled || !b.owner.activeInHierarchy || Doomed(b)) continue;
				b.started = true;
				Call(b, "Start");
			}
			// Triggers are checked once per frame here, and no FixedUpdate is sent; Unity runs
			// both on its fixed physics step.
			Physics2D.SendTriggers();
			ForEachEnabled("Update");
			RunCoroutines(false);
			Animator.TickAll(dt);
			ForEachEnabled("LateUpdate");
			AudioSource.Tick(dt);
			GUI.BeginFrame();
			// OnGUI runs once per frame here; Unity calls it several times per frame, once per GUI
			// event such as layout, repaint and input.
			ForEachEnabled("OnGUI");
			RunCoroutines(true);

			foreach (var pair in destroyQueue.ToArray())
			{
				if (pair.Value > Time.time + 1e-5f) continue;
				destroyQueue.Remove(pair);
				DestroyNow(pair.Key);
			}
			Input.EndFrame();
			FrameCount++;
		}

		/// <summary>このフレームの終わりに破棄されるもの (Awake で Destroy された重複など) は Start を受けない。</summary>
		static bool Doomed(Component c)
		{
			foreach (var pair in destroyQueue)
			{
				if (pair.Value > Time.time + 1e-5f) continue;
				if (pair.Key == (object)c) return true;
				for (Transform t = c.transform; t != null; t = t.parent)
					if (pair.Key == (object)t.gameObject) return true;
			}
			return false;
		}

		static void ForEachEnabled(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && !b.destroyed && b.enabled && b.owner.activeInHierarchy) Call(b, message);
		}

		/// <summary>seconds 秒ぶんフレームを回す。</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++) Step();
		}
	}
}
