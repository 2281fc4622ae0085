/*
 * Keeps one multicast delegate per MessageBusType. Subscribe combines a handler into it and
 * Unsubscribe removes one. Annouce reads the delegate through the static instance. A message
 * announced before any instance is set is dropped, not queued. data is an untyped object that each
 * handler must cast itself.
 */
using System;
using System.Collections.Generic;

namespace Evvezo.Utils
{
    public enum MessageBusType
    {
        ProgressLoading,
        UserLevelChanged,
        ComebackFromPushWithExtraData,
    }

    public class Message
    {
        public MessageBusType type;
        public object data;

        public Message(MessageBusType type, object data = null)
        {
            this.type = type;
            this.data = data;
        }
    }

    /// <summary>
    /// Delivers announced messages at once to the subscribers of their type.
    /// </summary>
    public class MessageBus : SingletonMono<MessageBus>
    {
        /// <summary>
        /// Removing the last handler leaves a null delegate stored under its type, which Annouce
        /// checks for.
        /// </summary>
        Dictionary<MessageBusType, Action<Message>> subscribers = new Dictionary<MessageBusType, Action<Message>>();

        public static bool isInitialize
        {
            get
            {
                return instance != null;
            }
        }

        public void Subscribe(MessageBusType type, Action<Message> handler)
        {
            Action<Message> current;
            subscribers.TryGetValue(type, out current);
            // A missing type yields null, and null plus a handler is just that handler. Adding the
            // same handler twice makes it run twice.
            subscribers[type] = current + handler;
        }

        public void Unsubscribe(MessageBusType type, Action<Message> handler)
        {
            Action<Message> current;
            if (subscribers.TryGetValue(type, out current))
            {
                // Delegate subtraction removes the last occurrence of handler. Removing a handler
                // that is absent leaves the chain unchanged.
                subscribers[type] = current - handler;
            }
        }

        public static void Annouce(Message message)
        {
            Action<Message> handlers;
            if (isInitialize && instance.subscribers.TryGetValue(message.type, out handlers) && handlers != null)
            {
                // Handlers run in the order they subscribed. An exception from one stops the rest
                // and reaches the caller of Annouce.
                handlers(message);
            }
        }
    }
}
