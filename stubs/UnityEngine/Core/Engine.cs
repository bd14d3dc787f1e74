// The engine stand-in's player loop: the lifecycle of behaviours (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnGUI, OnDisable, OnDestroy), coroutines, Invoke, end-of-frame destruction and scene loading. Unity
// messages are found by name on the behaviour, public or private, with or without their parameter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Messages
	{
		internal static readonly object Missing = new object();
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Lookup(Type type, string name)
		{
			MethodInfo[] found;
			lock (cache)
			{
				if (cache.TryGetValue((type, name), out found))
					return found;
			}
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod && !list.Any(o => o.GetParameters().Length == m.GetParameters().Length))
						list.Add(m);
			found = list.ToArray();
			lock (cache)
				cache[(type, name)] = found;
			return found;
		}

		internal static bool Has(object target, string name)
		{
			return Lookup(target.GetType(), name).Length > 0;
		}

		// Calls target.name(arg) or target.name(); returns Missing when there is no such method.
		internal static object Call(object target, string name, object arg, bool withArg)
		{
			MethodInfo[] methods = Lookup(target.GetType(), name);
			if (methods.Length == 0)
				return Missing;
			MethodInfo one = null, none = null;
			foreach (MethodInfo m in methods)
			{
				if (m.GetParameters().Length == 1)
					one = m;
				else
					none = m;
			}
			try
			{
				if (withArg && one != null && (arg == null ? !one.GetParameters()[0].ParameterType.IsValueType : one.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
					return one.Invoke(target, new[] { arg });
				if (none != null)
					return none.Invoke(target, null);
				if (one != null)
					return one.Invoke(target, new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return Missing;
		}

		// Sends a Unity message: exceptions are logged as Unity logs them, and the loop goes on.
		internal static void Send(MonoBehaviour target, string name, object arg = null)
		{
			try
			{
				object result = Call(target, name, arg, true);
				if (result is IEnumerator && target.gameObject.activeInHierarchy)
					target.StartCoroutine((IEnumerator)result);
			}
			catch (Exception e)
			{
				Engine.LogException(e);
			}
		}
	}

	sealed class InvokeEntry
	{
		internal MonoBehaviour target;
		internal string method;
		internal double due;
		internal float repeat;
	}

	static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<(Object target, double due)> pendingDestroy = new List<(Object, double)>();
		internal static readonly List<Exception> errors = new List<Exception>();
		internal static int holdLifecycle;
		internal static bool inEndOfFrame;

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			go.scene = SceneData.placing;
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour)
				behaviours.Add((MonoBehaviour)c);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.scene != null && go.scene.loaded)
					yield return go;
		}

		static bool Live(GameObject go)
		{
			return !go.destroyed && go.scene != null && go.scene.loaded && holdLifecycle == 0;
		}

		internal static void MoveToScene(GameObject go, SceneData scene)
		{
			go.scene = scene;
			foreach (Transform child in go.transform.children)
				MoveToScene(child.gameObject, scene);
		}

		internal static void KeepOnLoad(GameObject go)
		{
			Transform root = go.transform;
			while (root.parentValue != null)
				root = root.parentValue;
			if (root.gameObject.scene != null)
				MoveToScene(root.gameObject, SceneData.DontDestroy);
		}

		static void Subtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
				Subtree(child.gameObject, into);
		}

		// The object (or one behaviour) became active in the hierarchy: Awake, then OnEnable, for each behaviour.
		internal static void Activate(object what)
		{
			var list = new List<MonoBehaviour>();
			if (what is GameObject)
			{
				var gos = new List<GameObject>();
				Subtree((GameObject)what, gos);
				foreach (GameObject go in gos)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour)
							list.Add((MonoBehaviour)c);
			}
			else if (what is MonoBehaviour)
				list.Add((MonoBehaviour)what);
			foreach (MonoBehaviour b in list)
				Wake(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (b.destroyed || !Live(b.gameObject) || !b.gameObject.activeInHierarchy)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Messages.Send(b, "Awake");
			}
			if (b.enabledValue && !b.enableSent && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.enableSent = true;
				Messages.Send(b, "OnEnable");
			}
		}

		// The object is about to leave the hierarchy's active part: OnDisable, and its coroutines stop.
		internal static void Deactivate(GameObject root, bool alreadyInactive = false)
		{
			var gos = new List<GameObject>();
			Subtree(root, gos);
			foreach (GameObject go in gos)
			{
				if (!alreadyInactive && !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					var b = c as MonoBehaviour;
					if (b == null)
						continue;
					StopRoutines(b);
					if (b.enableSent)
					{
						b.enableSent = false;
						Messages.Send(b, "OnDisable");
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			var b = behaviour as MonoBehaviour;
			if (b == null || b.destroyed)
				return;
			if (b.enabledValue)
				Wake(b);
			else if (b.enableSent)
			{
				b.enableSent = false;
				Messages.Send(b, "OnDisable");
			}
		}

		internal static void LogException(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine(e);
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.enabledValue && b.awoken && b.gameObject.activeInHierarchy && Live(b.gameObject);
		}

		static void StartPass()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.started && Runs(b))
				{
					b.started = true;
					Messages.Send(b, "Start");
				}
			}
		}

		static void Pass(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Runs(b) && Messages.Has(b, message))
					Messages.Send(b, message);
		}

		// One frame of Unity's player loop.
		internal static void Frame()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			SceneManagement.SceneManager.LoadPending();
			StartPass();
			while (Time.NextFixedStep())
			{
				Time.inFixedStep = true;
				Pass("FixedUpdate");
				try
				{
					PhysicsEngine.Step();
				}
				catch (Exception e)
				{
					LogException(e);
				}
				Time.inFixedStep = false;
			}
			try
			{
				PhysicsEngine.MouseStep();
			}
			catch (Exception e)
			{
				LogException(e);
			}
			StartPass();
			Pass("Update");
			RoutinePass(false);
			InvokePass();
			StartPass();
			Pass("LateUpdate");
			Pass("OnGUI");
			inEndOfFrame = true;
			RoutinePass(true);
			inEndOfFrame = false;
			DestroyPass();
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine();
			c.owner = owner;
			c.stack.Push(routine);
			routines.Add(c);
			Step(c);
			return c;
		}

		static void StopRoutines(MonoBehaviour b)
		{
			foreach (Coroutine c in routines)
				if (c.owner == (object)b)
					c.done = true;
			routines.RemoveAll(c => c.done);
		}

		// Runs the coroutine until it waits on something.
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					Finish(c);
					return;
				}
				if (c.done)
					return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
					{
						Finish(c);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator && !(y is IYieldWait))
				{
					c.stack.Push((IEnumerator)y);
					continue;
				}
				if (y is Coroutine && ((Coroutine)y).done)
					continue;
				c.waitingOn = y;
				c.resumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds)
					c.resumeTime = Time.timeValue + ((WaitForSeconds)y).seconds;
				if (y is WaitForEndOfFrame && inEndOfFrame)
					c.resumeFrame = Time.frameCount + 1;
				else if (y is WaitForEndOfFrame)
					c.resumeFrame = Time.frameCount;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			routines.Remove(c);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.waitingOn;
			if (w is WaitForEndOfFrame)
				return endOfFrame && Time.frameCount >= c.resumeFrame;
			if (endOfFrame)
				return false;
			if (w is WaitForSeconds)
				return Time.timeValue >= c.resumeTime - 1e-6;
			if (w is Coroutine)
				return ((Coroutine)w).done;
			if (w is IYieldWait)
				return !((IYieldWait)w).keepWaiting;
			return Time.frameCount >= c.resumeFrame;
		}

		static void RoutinePass(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done || !Ready(c, endOfFrame))
					continue;
				if (c.owner.destroyed)
				{
					Finish(c);
					continue;
				}
				c.waitingOn = null;
				Step(c);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { target = target, method = method, due = Time.timeValue + time, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
		}

		static void InvokePass()
		{
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || Time.timeValue < i.due - 1e-6)
					continue;
				if (i.target.destroyed)
				{
					invokes.Remove(i);
					continue;
				}
				if (i.repeat > 0f)
					i.due += i.repeat;
				else
					invokes.Remove(i);
				try
				{
					object result = Messages.Call(i.target, i.method, null, false);
					if (result == Messages.Missing)
						Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				}
				catch (Exception e)
				{
					LogException(e);
				}
			}
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			pendingDestroy.Add((obj, Time.timeValue + t));
		}

		static void DestroyPass()
		{
			foreach (var entry in pendingDestroy.ToArray())
			{
				if (Time.timeValue < entry.due - 1e-6)
					continue;
				pendingDestroy.Remove(entry);
				if (entry.target)
					DestroyNow(entry.target);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			var go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy && go.scene != null)
					Deactivate(go);
				var gos = new List<GameObject>();
				Subtree(go, gos);
				foreach (GameObject g in gos)
				{
					foreach (Component c in g.components.ToArray())
						DestroyComponent(c, false);
					g.destroyed = true;
				}
				if (go.transform.parentValue != null)
					go.transform.parentValue.children.Remove(go.transform);
				return;
			}
			var comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted.");
					return;
				}
				DestroyComponent(comp, true);
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool alone)
		{
			var b = c as MonoBehaviour;
			if (b != null)
			{
				if (alone && b.enableSent)
				{
					b.enableSent = false;
					Messages.Send(b, "OnDisable");
				}
				StopRoutines(b);
				CancelInvokes(b, null);
				if (b.awoken && !b.destroyed)
					Messages.Send(b, "OnDestroy");
			}
			c.destroyed = true;
		}

		// ---- starting and resetting (host) ----

		internal static void Reset()
		{
			// The old objects end as at the player's quit (OnDisable, OnDestroy), so static events let them go.
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentValue == null)
					DestroyNow(go);
			foreach (GameObject go in objects.ToArray())
				go.destroyed = true;
			foreach (MonoBehaviour b in behaviours)
				b.destroyed = true;
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			errors.Clear();
		}
	}
}
