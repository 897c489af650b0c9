// Stand-in for the engine's message delivery (SendMessage, BroadcastMessage, SendMessageUpwards,
// Invoke and the string form of StartCoroutine): a method of that name, public or private, on every
// MonoBehaviour of the object; with an argument, the overload that fits it, else the one with none.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Routes a named message to one object, its descendants or its ancestors; on each active
	/// object, every MonoBehaviour not destroyed that has a fitting method is called, and a
	/// returned IEnumerator becomes a coroutine. An error is logged when a receiver is required but
	/// none was found.
	/// </summary>
	internal static class Messages
	{
		internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
		{
			if (!Deliver(go, name, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		internal static void Broadcast(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (Transform t in go.GetComponentsInChildren<Transform>())
			{
				any |= Deliver(t.gameObject, name, value);
			}
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}

		internal static void Upwards(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = go.transform; t != null; t = t.parent) any |= Deliver(t.gameObject, name, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + name + " has no receiver!");
		}

		static bool Deliver(GameObject go, string name, object value)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.destroyed && Find(mb.GetType(), name, value) != null)
				{
					any = true;
					object result = Call(mb, name, value, false);
					if (result is IEnumerator e) Host.StartCoroutine(mb, e, name);
				}
			}
			return any;
		}

		/// <summary>Calls the method and hands back what it returned (an IEnumerator for a coroutine).</summary>
		internal static object Call(MonoBehaviour mb, string name, object value, bool quiet)
		{
			MethodInfo m = Find(mb.GetType(), name, value);
			if (m == null)
			{
				if (!quiet) Debug.LogError("Trying to call method " + mb.GetType().Name + "." + name + " which does not exist.");
				return null;
			}
			object result = null;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			Host.Guard(() => result = m.Invoke(mb, args));
			return result;
		}

		static MethodInfo Find(Type type, string name, object value)
		{
			MethodInfo none = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value)) return m;
					if (ps.Length == 1 && value == null && !ps[0].ParameterType.IsValueType) return m;
					if (ps.Length == 0 && none == null) none = m;
				}
			}
			return none;
		}
	}
}
