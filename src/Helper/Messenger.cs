using System;
using System.Collections.Generic;

namespace Ixbenix.Helper
{
    /// <summary>
    /// Hands messages between parts of the program that do not know each other: every action
    /// registered for a message type receives each message of that type, in the order they were
    /// registered, also when one recipient registered several.
    /// </summary>
    public static class Messenger
    {
        private static readonly List<(object Recipient, Type MessageType, Delegate Action)> Registrations = new();

        public static void Register<T>(object recipient, Action<T> action)
        {
            lock (Registrations)
            {
                Registrations.Add((recipient, typeof(T), action));
            }
        }

        /// <summary>
        /// Drops every action the recipient registered.
        /// </summary>
        public static void Unregister(object recipient)
        {
            lock (Registrations)
            {
                Registrations.RemoveAll(r => r.Recipient == recipient);
            }
        }

        /// <summary>
        /// The token is accepted for the callers that pass one; registrations carry none, so it
        /// does not narrow the receivers.
        /// </summary>
        public static void Send<T>(T message, object token = null)
        {
            List<Action<T>> actions = new();
            lock (Registrations)
            {
                foreach (var registration in Registrations)
                {
                    if (registration.MessageType == typeof(T))
                        actions.Add((Action<T>)registration.Action);
                }
            }
            foreach (var action in actions)
            {
                action(message);
            }
        }
    }
}
