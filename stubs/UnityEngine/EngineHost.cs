// The host's part of the engine stand-in (not Unity itself): steps frames with a fixed step scaled by
// Time.timeScale, sends the messages Unity sends, runs coroutines, invokes, destroys and scene loads,
// and resets all engine state between runs. Examples and tests drive the game through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		class InvokeEntry { public MonoBehaviour owner; public string method; public float due, rate; }

		internal static List<GameObject> Objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<InvokeEntry> invokes = new List<InvokeEntry>();
		static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static AsyncOperation pendingLoad;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		/// <summary>Seconds of one frame before Time.timeScale.</summary>
		public static float FixedStep = 0.02f;
		/// <summary>Frames stepped since the last Reset.</summary>
		public static int FrameCount { get; private set; }

		/// <summary>
		/// Clears every object, coroutine, timer, scene, input and pref held in memory; the prefs
		/// file goes too, unless keepSaves asks for a restart that finds the saved game again.
		/// </summary>
		public static void Reset(bool keepSaves = false)
		{
			// What was alive is gone: a singleton still pointing at it now compares equal to null.
			foreach (GameObject go in Objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			Objects = new List<GameObject>();
			coroutines = new List<Coroutine>();
			invokes = new List<InvokeEntry>();
			destroyQueue = new List<KeyValuePair<Object, float>>();
			pendingLoad = null;
			FrameCount = 0;
			Time.Reset();
			Input.Reset();
			SceneManager.Reset();
			Resources.Reset();
			PlayerPrefs.Reset(!keepSaves);
			Random.InitState(0);
		}

		/// <summary>Runs the given number of frames.</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Runs frames until the given seconds of unscaled time have passed.</summary>
		public static void Run(float seconds)
		{
			Step(Mathf.Max(1, Mathf.CeilToInt(seconds / FixedStep - 0.001f)));
		}

		/// <summary>Runs frames until the condition holds; false when it did not within maxFrames.</summary>
		public static bool StepUntil(Func<bool> condition, int maxFrames = 10000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				Frame();
			}
			return condition();
		}

		static void Frame()
		{
			FrameCount++;
			Time.Advance(FixedStep);
			Behaviour[] live = LiveBehaviours();
			foreach (Behaviour b in live) TryStart(b);
			foreach (Behaviour b in live) if (b.isActiveAndEnabled && !b.destroyed) Send(b, "FixedUpdate", null);
			Resume(typeof(WaitForFixedUpdate));
			foreach (Behaviour b in LiveBehaviours()) TryStart(b);
			foreach (Behaviour b in LiveBehaviours()) if (b.isActiveAndEnabled && !b.destroyed) Send(b, "Update", null);
			RunInvokes();
			Resume(null);
			foreach (Behaviour b in LiveBehaviours()) if (b.isActiveAndEnabled && !b.destroyed) Send(b, "LateUpdate", null);
			Resume(typeof(WaitForEndOfFrame));
			RunDestroys();
			LoadPendingScene();
		}

		static Behaviour[] LiveBehaviours()
		{
			return Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
		}

		static void TryStart(Behaviour b)
		{
			if (b.started || !b.isActiveAndEnabled || b.destroyed) return;
			b.started = true;
			object r = Call(b, "Start", null);
			if (r is IEnumerator) StartCoroutine((MonoBehaviour)b, (IEnumerator)r, null);
		}

		// Awake once, then OnEnable, when a component comes alive on an active object.
		internal static void Wake(Component c)
		{
			var b = c as Behaviour;
			if (b == null || b.destroyed) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake", null);
			}
			if (b.enabled && !b.onEnabled && b.gameObject.activeInHierarchy)
			{
				b.onEnabled = true;
				Send(b, "OnEnable", null);
			}
		}

		internal static void Sleep(Component c, bool stopRoutines)
		{
			var b = c as Behaviour;
			if (b == null) return;
			if (b.onEnabled)
			{
				b.onEnabled = false;
				Send(b, "OnDisable", null);
			}
			if (stopRoutines && b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, r => true);
		}

		static MethodInfo Find(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (!byName.TryGetValue(name, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				byName[name] = m;
			}
			return m;
		}

		/// <summary>Calls a method by name as Unity's messages do; the return value, or null.</summary>
		internal static object Call(Component target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1 && value == null && ps[0].ParameterType.IsValueType) value = Activator.CreateInstance(ps[0].ParameterType);
			try
			{
				return m.Invoke(target, ps.Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		internal static bool Send(Component target, string name, object value)
		{
			if (Find(target.GetType(), name) == null) return false;
			Call(target, name, value);
			return true;
		}

		// Coroutines: run at once to the first yield, then resumed by what they wait for.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { Owner = owner, Root = routine, MethodName = methodName };
			c.Stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => c.Owner == (object)owner && which(c)).ToList()) Finish(c);
		}

		static void Finish(Coroutine c)
		{
			c.Done = true;
			coroutines.Remove(c);
		}

		static void Advance(Coroutine c)
		{
			while (!c.Done)
			{
				if (c.Owner.destroyed) { Finish(c); return; }
				IEnumerator top = c.Stack.Peek();
				if (!top.MoveNext())
				{
					c.Stack.Pop();
					if (c.Stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.Stack.Push((IEnumerator)y); continue; }
				c.Waiting = y;
				c.YieldFrame = FrameCount;
				if (y is WaitForSeconds) c.WakeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		static bool Ready(Coroutine c, Type phase)
		{
			object y = c.Waiting;
			if (phase != null) return y != null && y.GetType() == phase;
			if (y is WaitForFixedUpdate || y is WaitForEndOfFrame) return false;
			if (y is WaitForSeconds) return Time.time >= c.WakeAt - 1e-5f;
			if (y is Coroutine) return ((Coroutine)y).Done;
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			return true;
		}

		static void Resume(Type phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.Done || phase == null && c.YieldFrame == FrameCount) continue;
				if (c.Owner.destroyed) { Finish(c); continue; }
				if (Ready(c, phase)) Advance(c);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || Time.time < i.due - 1e-5f) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.rate < 0) invokes.Remove(i);
				else i.due += Mathf.Max(i.rate, 1e-4f);
				if (i.owner.gameObject.activeInHierarchy || i.rate < 0) Call(i.owner, i.method, null);
			}
		}

		internal static void QueueDestroy(Object obj, float when)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
		}

		static void RunDestroys()
		{
			foreach (var d in destroyQueue.ToArray())
			{
				if (Time.time < d.Value - 1e-5f) continue;
				destroyQueue.Remove(d);
				DestroyObject(d.Key);
			}
		}

		static void DestroyObject(Object obj)
		{
			if (obj.destroyed) return;
			var c = obj as Component;
			if (c != null && !(c is Transform))
			{
				if (c.gameObject.activeInHierarchy) Sleep(c, true);
				if (c.awoken) Send(c, "OnDestroy", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			if (c != null) obj = c.gameObject;
			obj.DestroyNow();
		}

		// Scenes: a requested load destroys what is not kept and raises SceneManager.sceneLoaded.
		internal static void RequestLoad(AsyncOperation op)
		{
			pendingLoad = op;
		}

		static void LoadPendingScene()
		{
			AsyncOperation op = pendingLoad;
			if (op == null) return;
			if (op.progress < 0.9f) { op.progress = 0.9f; if (!op.immediate) return; }
			if (!op.allowSceneActivation) return;
			pendingLoad = null;
			foreach (GameObject go in Objects.Where(g => g.transform.parent == null && !g.keep).ToArray()) go.DestroyNow();
			destroyQueue.RemoveAll(d => d.Key.destroyed);
			SceneManager.Activate(op.sceneName);
			op.progress = 1f;
			op.isDone = true;
		}

		/// <summary>Sends OnApplicationPause(paused) to every live script, as the player app does.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (Behaviour b in LiveBehaviours()) Send(b, "OnApplicationPause", paused);
		}
	}
}
