/*
 * In-process publish/subscribe keyed by message-type strings, reached through static methods on a
 * lazily created singleton built under a double-checked lock. Each type maps to a list of
 * listener/callback pairs. A listener object, compared by reference, is registered at most once
 * per type, and a repeated AddListener keeps the first callback. SendMessage runs callbacks
 * synchronously on the caller's thread, in registration order.
 */
using System;
using System.Collections.Generic;

namespace bellalio
{
	public class Msg
	{
		public object listener;
		public Action<object> callback;
		
		public Msg(object listener, Action<object> callback)
		{
			this.listener = listener;
			this.callback = callback;
		}
	}

	public class MessageManager
	{
		static private object lockObject = new object();
		static volatile private MessageManager instance;
		
		private Dictionary<string, List<Msg>> listeners;
		
		private MessageManager()
		{
			listeners = new Dictionary<string, List<Msg>>();
		}
		
		static private MessageManager Instance
		{
			get
			{
				if (instance == null)
				{
					lock (lockObject)
					{
						if (instance == null)
						{
							instance = new MessageManager();
						}
					}
				}
				
				return instance;
			}
		}
		
		static public void AddListener(object listener, Action<object> callback, string messageType)
		{
			Instance.InstAddListener(listener, callback, messageType);
		}

		static public void RemoveListener(object listener, string messageType)
		{
			Instance.InstRemoveListener(listener, messageType);
		}

		static public void SendMessage(string messageType, object messageObj = null)
		{
			Instance.InstSendMessage(messageType, messageObj);
		}

		public void InstAddListener(object listener, Action<object> callback, string messageType)
		{
			if (!listeners.ContainsKey(messageType)) {
				listeners[messageType] = new List<Msg>();
			}

			Msg msg = FindMessage(listener, messageType);
			
			if (msg == null) {
				listeners[messageType].Add(new Msg(listener, callback));
			}
		}

		/// <summary>
		/// Removing the last listener of a type deletes the type's entry, so the ContainsKey checks
		/// elsewhere also serve as an emptiness test.
		/// </summary>
		public void InstRemoveListener(object listener, string messageType)
		{
			Msg msg = FindMessage(listener, messageType);

			if (msg != null) {
				listeners[messageType].Remove(msg);
				
				if (listeners[messageType].Count == 0) {
					listeners.Remove(messageType);
				}
			}
		}

		public void InstSendMessage(string messageType, object messageObj)
		{
			if (!listeners.ContainsKey(messageType)) {
				return;
			}

			// Iterates over a copy so a callback may add or remove listeners for this type without
			// breaking the loop; such changes take effect from the next send.
			List<Msg> copyList = new List<Msg>(listeners[messageType]);
			
			foreach (Msg msg in copyList) {
				msg.callback(messageObj);
			}
		}

		private Msg FindMessage(object listener, string messageType)
		{
			if (!listeners.ContainsKey(messageType)) {
				return null;
			}

			foreach (Msg msg in listeners[messageType])
			{
				
				if (msg.listener == listener) {
					return msg;
				}
			}
			
			return null;
		}
	}
}
