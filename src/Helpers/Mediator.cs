using System;
using System.Collections.Generic;

namespace GALRAVIO.Helpers
{
    /// <summary>
    /// Passes messages between parts of the program that do not know each other: every callback
    /// registered under a message name gets each notification sent under that name.
    /// </summary>
    public static class Mediator
    {
        private static readonly Dictionary<string, List<Action<object>>> mCallbacks = new Dictionary<string, List<Action<object>>>();

        public static void Register(string message, Action<object> callback)
        {
            lock (mCallbacks)
            {
                if (!mCallbacks.TryGetValue(message, out var callbacks))
                {
                    callbacks = new List<Action<object>>();
                    mCallbacks.Add(message, callbacks);
                }
                callbacks.Add(callback);
            }
        }

        public static void NotifyColleagues(string message, object args)
        {
            Action<object>[] callbacks;
            lock (mCallbacks)
            {
                if (!mCallbacks.TryGetValue(message, out var registered))
                {
                    return;
                }
                callbacks = registered.ToArray();
            }
            foreach (var callback in callbacks)
            {
                callback(args);
            }
        }
    }
}
