/*
 * Keeps a registry from event names to lists of delegates and calls those delegates by name. The
 * AddAction and RemoveAction overloads, with or without a ref name, funnel into Add and Remove,
 * and CallEvent funnels into Call. Call runs only the delegates whose type matches the call's
 * signature, so a UnityAction<bool> listener ignores a parameterless call under the same name. The
 * registry is one static dictionary shared by every caller, and nothing in this code clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace Pearl.Events
{
    public enum PearlEventType
    {
        Normal
    }

    /// <summary>
    /// Events by name: the actions added under a name are called with the event's value, if their type takes it.
    /// </summary>
    public static class PearlEventsManager
    {
        /// <summary>
        /// Each entry pairs a delegate with its one-shot flag; the same delegate may be added
        /// several times and then runs once per entry on each call.
        /// </summary>
        private static readonly Dictionary<string, List<(Delegate action, bool removeAfterCall)>> Events = new Dictionary<string, List<(Delegate, bool)>>();

        public static void AddAction(string eventName, UnityAction action, bool removeAfterCall = false) => Add(eventName, action, removeAfterCall);

        public static void AddAction(ref string eventName, UnityAction action, bool removeAfterCall = false) => Add(eventName, action, removeAfterCall);

        public static void AddAction<T>(string eventName, UnityAction<T> action, bool removeAfterCall = false) => Add(eventName, action, removeAfterCall);

        public static void AddAction<T>(ref string eventName, UnityAction<T> action, bool removeAfterCall = false) => Add(eventName, action, removeAfterCall);

        public static void RemoveAction(string eventName, UnityAction action) => Remove(eventName, action);

        public static void RemoveAction(ref string eventName, UnityAction action) => Remove(eventName, action);

        public static void RemoveAction<T>(string eventName, UnityAction<T> action) => Remove(eventName, action);

        public static void RemoveAction<T>(ref string eventName, UnityAction<T> action) => Remove(eventName, action);

        public static void CallEvent(string eventName, PearlEventType type = PearlEventType.Normal) => Call<UnityAction>(eventName, action => action());

        public static void CallEvent<T>(string eventName, PearlEventType type, T value) => Call<UnityAction<T>>(eventName, action => action(value));

        private static void Add(string eventName, Delegate action, bool removeAfterCall)
        {
            if (!Events.TryGetValue(eventName, out var actions))
            {
                // The list is created lazily on the first add; a name stays in the dictionary even
                // after all its actions are removed.
                Events[eventName] = actions = new List<(Delegate, bool)>();
            }

            actions.Add((action, removeAfterCall));
        }

        private static void Remove(string eventName, Delegate action)
        {
            if (Events.TryGetValue(eventName, out var actions))
            {
                // Removes every entry equal to the action, whether one-shot or not; a lambda can
                // only be removed through the same delegate instance that was added.
                actions.RemoveAll(a => a.action.Equals(action));
            }
        }

        private static void Call<TAction>(string eventName, Action<TAction> call) where TAction : Delegate
        {
            if (!Events.TryGetValue(eventName, out var actions))
            {
                return;
            }

            // Iterating a snapshot lets listeners add or remove actions during the call without
            // breaking the loop; actions added during the call do not run until the next call.
            foreach (var entry in actions.ToList().Where(a => a.action is TAction))
            {
                // Skips an entry that an earlier listener in this same call has already removed.
                if (!actions.Contains(entry))
                {
                    continue;
                }

                if (entry.removeAfterCall)
                {
                    // The one-shot entry is removed before it runs, so a listener that raises the
                    // same event again does not run a second time.
                    actions.Remove(entry);
                }

                // The cast cannot fail, because the Where clause kept only entries that are
                // TAction.
                call((TAction)entry.action);
            }
        }
    }
}
