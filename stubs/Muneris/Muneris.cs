// Stand-in for the Muneris SDK's core (namespace Muneris): the callback registry that every answer of the stand-in goes
// through, the base exception and messages, and the callback interfaces of this namespace. No server is here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Muneris
{
	public static class Muneris
	{
		static readonly List<object> _callbacks = new List<object>();
		static Muneris() { Host.Resetting += () => _callbacks.Clear(); }

		/// <summary>Registers an object; the SDK answers through every callback interface it implements.</summary>
		public static void AddCallback(object callback)
		{
			if (callback != null && !_callbacks.Contains(callback)) _callbacks.Add(callback);
		}

		public static void RemoveCallback(object callback) { _callbacks.Remove(callback); }

		/// <summary>The registered callbacks, for the answers sent by method name.</summary>
		internal static object[] Registered() { return _callbacks.ToArray(); }

		/// <summary>Calls each registered callback of type T (skipping destroyed components); an exception in one is
		/// logged and the others are still called.</summary>
		internal static void Answer<T>(Action<T> call) where T : class
		{
			foreach (object registered in _callbacks.ToArray())
			{
				T callback = registered as T;
				UnityEngine.Object component = registered as UnityEngine.Object;
				if (callback == null || (!ReferenceEquals(component, null) && component == null)) continue;
				try { call(callback); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}

	public class MunerisException : Exception
	{
		public MunerisException(string message) : base(message) { }
	}

	/// <summary>A message from the server; none arrive here.</summary>
	public class Message { }

	public class TextMessage : Message { }

	// The scripts' callback classes carry methods of two SDK generations; each interface declares only what the
	// stand-in calls, so these declare nothing.
	public interface IMunerisCallback { }
	public interface ITextMessageCallback { }
	public interface IUntypedMessagecallback { }
}
