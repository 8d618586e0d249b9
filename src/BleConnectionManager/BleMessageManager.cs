/*
 * Process-wide publish/subscribe hub keyed by message-type strings. Static AddListener,
 * RemoveListener and SendMessage forward to one lazily created instance, which keeps a list of
 * listener/callback pairs per type. SendMessage calls each callback registered for a type with the
 * message object. A type's entry exists only while it has at least one listener.
 */
using System;
using System.Collections.Generic;
using bellalio;

namespace BleConnectionManager
{
    public class BleMessageManager
    {
        static readonly object lockObject = new object();
        /// <summary>
        /// Double-checked creation: volatile keeps a second thread from reading a half-built
        /// instance between the unlocked check and the locked one.
        /// </summary>
        static volatile BleMessageManager instance;

        /// <summary>
        /// Maps a message type to its registrations; a listener appears at most once per type.
        /// </summary>
        private Dictionary<string, List<Msg>> listeners;

        private BleMessageManager()
        {
            listeners = new Dictionary<string, List<Msg>>();
        }

        static BleMessageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockObject)
                    {
                        if (instance == null)
                            instance = new BleMessageManager();
                    }
                }
                return instance;
            }
        }
  
        public static void AddListener(Object listener, Action<object> callback, string messageType)
        {
            Instance.InstAddListener(listener, callback, messageType);
        }

        public static void RemoveListener(Object listener, string messageType)
        {
            Instance.InstRemoveListener(listener, messageType);
        }

        public static void SendMessage(string messageType, Object messageObj)
        {
            Instance.InstSendMessage(messageType, messageObj);
        }

        public void InstAddListener(Object listener, Action<object> callback, string messageType)
        {
            if (!listeners.ContainsKey(messageType))
            {
                listeners[messageType] = new List<Msg>();
            }

            // A listener already registered for this type is left as it is, so a second call with
            // a new callback does not replace the first.
            Msg msg = FindMessage(listener, messageType);
            if (msg == null)
            {
                listeners[messageType].Add(new Msg(listener, callback));
            }            
        }

        public void InstRemoveListener(Object listener, string messageType)
        {
            Msg msg = FindMessage(listener, messageType);
            if (msg != null)
            {
                listeners[messageType].Remove(msg);
                // Dropping the empty list keeps ContainsKey meaning "has at least one listener",
                // which SendMessage and FindMessage rely on.
                if (listeners[messageType].Count == 0)
                {
                    listeners.Remove(messageType);
                }
            }       
        }


        public void InstSendMessage(string messageType, Object messageObj)
        {
            if (!listeners.ContainsKey(messageType))
            {
                return;
            }

            // Iterates over a snapshot, so a callback can add or remove listeners for this type
            // without breaking the foreach over the live list.
            List<Msg> tmpList = new List<Msg>(listeners[messageType]);
            foreach (Msg msg in tmpList)
            {
                msg.callback(messageObj);
            }
        }

        private Msg FindMessage(Object listener, string messageType)
        {
            if (!listeners.ContainsKey(messageType))
            {
                return null;
            }

            foreach (Msg msg in listeners[messageType])
            {
                // Object == is reference equality here, so the same listener instance is required,
                // not an equal one.
                if (msg.listener == listener)
                {
                    return msg;
                }
            }
            return null;
        }
    }
}
