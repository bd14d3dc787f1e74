// Stand-in for UnityEngine.Events: UnityAction and UnityEvent. A scene's persistent calls (target, method by name,
// fixed argument or the event's own value) are kept by Instantiate, mapped onto the copies; listeners added at run
// time are not, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	sealed class PersistentCall
	{
		internal Object target;
		internal string method;
		internal object argument;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

		internal void AddPersistent(Object target, string method, object argument)
		{
			if (!target || !Messages.Has(target, method))
				throw new ArgumentException("No method " + method + " on " + target);
			persistentCalls.Add(new PersistentCall { target = target, method = method, argument = argument });
		}

		// Persistent calls first, as in Unity; a call to a destroyed target is skipped.
		internal void InvokePersistent(object value, bool hasValue)
		{
			foreach (PersistentCall call in persistentCalls.ToArray())
			{
				if (!call.target)
					continue;
				if (call.argument != null)
					Messages.Call(call.target, call.method, call.argument, true);
				else
					Messages.Call(call.target, call.method, value, hasValue);
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] UnityAction calls;

		public void AddListener(UnityAction call) { calls += call; }

		public void Invoke()
		{
			InvokePersistent(null, false);
			if (calls != null)
				calls();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] UnityAction<T0> calls;

		public void AddListener(UnityAction<T0> call) { calls += call; }

		public void Invoke(T0 arg0)
		{
			InvokePersistent(arg0, true);
			if (calls != null)
				calls(arg0);
		}
	}
}
