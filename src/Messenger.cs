/*
 * Routes named events to callbacks attached to particular GameObjects, with static front ends for
 * zero to five arguments that all share one dictionary in MessengerInternal. AddListener and
 * RemoveListener turn the event name into its hash code, pair it with the object, and merge the
 * handler into that key's multicast delegate or take it out. Broadcast looks up the given object's
 * key, invokes its delegate with the arguments passed by ref, then recurses depth-first into the
 * child transforms. BroadcastToAllListeners instead gathers every entry whose hash matches the
 * name, whatever its object, and invokes each one. A listener must be registered through the same
 * arity and type arguments the broadcaster uses, or the cast at broadcast time fails.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Listeners are stored in MessengerInternal per GameObject under the hash code of the event name.
/// Broadcast reaches the object's own listener, then each child in turn.
/// </summary>
public static class Messenger
{
    /// <summary>
    /// GameObject & instance ID required for context sensitive messaging.
    /// </summary>
    public static void AddListener(GameObject GameObject, string EventName, Callback Handler)
    {
        // The key is the pair (object, name hash); the name string itself is not stored, so only
        // its hash identifies the event. A null EventName throws NullReferenceException at
        // GetHashCode before the registry is touched.
        MessengerInternal.OnListenerAdding(new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode()), Handler);
    }

    /// <summary>
    /// Removal needs the same object, name and an equal delegate. A method group such as OnEndGame
    /// builds an equal delegate each time it is used, so Spawnable can pass it again to
    /// unsubscribe.
    /// </summary>
    public static void RemoveListener(GameObject GameObject, string EventName, Callback Handler)
    {
        MessengerInternal.OnListenerRemoving(new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode()), Handler);
    }

    /// <summary>
    /// Returns true only when this object itself had a listener. The results of the recursive child
    /// calls are discarded, so a listener found only on a child still leaves the return value
    /// false.
    /// </summary>
    public static bool Broadcast(GameObject GameObject, string EventName)
    {
        bool eventSuccessful = false;

        Delegate del;
        KeyValuePair<GameObject, int> gameObjectKeyObject = new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode());
        // A key can hold a delegate of another type, for example one registered through
        // Messenger<int> under the same name on this object. That delegate fails the cast below
        // and the broadcast throws instead of skipping it.
        if (MessengerInternal.s_EventRegistry.TryGetValue(gameObjectKeyObject, out del))
        {
            Callback Callback = del as Callback;
            if (Callback != null)
            {
                // A multicast delegate runs its handlers in the order they were added. An
                // exception in one handler stops the rest of them and also the walk over the
                // children.
                Callback();
                eventSuccessful = true;
            }
            else
            {
                // The message reports the name's hash code, because the key keeps no string.
                throw new Exception(string.Format("Broadcasting message {0} but listeners have a different signature than the broadcaster.", gameObjectKeyObject.Value));
            }
        }

        // Enumerating a Transform yields only its direct children, so depth comes from the
        // recursion. Each child's whole subtree is finished before the next sibling: for root A
        // with children B and C, where B has child D, the order is A, B, D, C.
        foreach (Transform child in GameObject.transform)
        {
            Broadcast(child.gameObject, EventName);
        }

        return eventSuccessful;
    }

    /// <summary>
    /// Broadcasts to all game objects that registers to event.
    /// </summary>
    public static bool BroadcastToAllListeners(string EventName)
    {
        bool eventSuccessful = false;
        System.Collections.ArrayList outValue = null;
        // Matching here is by name hash alone, so listeners on objects in unrelated hierarchies
        // are all reached. The order follows the dictionary's enumeration, which is not specified.
        MessengerInternal.OnBroadcastToAll(EventName, ref outValue);

        if (outValue != null)
        {
            // The foreach casts each stored delegate to Callback. An entry of another delegate
            // type under the same name raises InvalidCastException here, rather than the signature
            // message that Broadcast throws.
            foreach (Callback Callback in outValue)
            {
                Callback();
            }

            eventSuccessful = true;
        }

        return eventSuccessful;
    }
}

/// <summary>
/// The registry every Messenger variant shares: one delegate per GameObject and event name hash.
/// </summary>
public static class MessengerInternal
{
    /// <summary>
    /// Public and mutable, so the Broadcast methods read it directly. An entry exists only while at
    /// least one handler is attached, because OnListenerRemoving deletes a key once its delegate
    /// becomes empty.
    /// </summary>
    public static Dictionary<KeyValuePair<GameObject, int>, Delegate> s_EventRegistry = new Dictionary<KeyValuePair<GameObject, int>, Delegate>();

    public static void OnListenerAdding(KeyValuePair<GameObject, int> Key, Delegate Handler)
    {
        Delegate del;
        s_EventRegistry.TryGetValue(Key, out del);
        // TryGetValue leaves del null for a new key, and Combine(null, Handler) yields Handler
        // itself. Combining delegates of different types throws ArgumentException, so each key
        // holds a single delegate type. Adding the same handler twice makes it run twice.
        s_EventRegistry[Key] = Delegate.Combine(del, Handler);
    }

    public static void OnListenerRemoving(KeyValuePair<GameObject, int> Key, Delegate Handler)
    {
        Delegate del;
        if (s_EventRegistry.TryGetValue(Key, out del))
        {
            // Remove strips the last occurrence of Handler from the invocation list, so a handler
            // added twice keeps one copy. A handler that is not present leaves del as it was.
            del = Delegate.Remove(del, Handler);
            // Null means no handlers remain. Dropping the key here matters: a stored null would
            // fail the cast in Broadcast and throw.
            if (del == null)
            {
                s_EventRegistry.Remove(Key);
            }
            else
            {
                s_EventRegistry[Key] = del;
            }
        }
    }

    /// <summary>
    /// Fills a new list with the delegates registered under this name on any object, so a listener
    /// may add or remove listeners while the broadcast runs.
    /// </summary>
    public static void OnBroadcastToAll(string EventName, ref System.Collections.ArrayList outValue)
    {
        // The hash is computed once and compared with the int half of each key. For example, every
        // key (X, hash of "EndGame") matches "EndGame", whatever the object X is.
        int eventHash = EventName.GetHashCode();
        // A new list is assigned even when nothing matches, so callers get an empty list rather
        // than null.
        outValue = new System.Collections.ArrayList();
        foreach (KeyValuePair<KeyValuePair<GameObject, int>, Delegate> entry in s_EventRegistry)
        {
            if (entry.Key.Value == eventHash)
            {
                outValue.Add(entry.Value);
            }
        }
    }
}

/// <summary>
/// One-argument front end. The argument is passed by ref, so each handler sees changes made by
/// earlier handlers and the caller reads the final value back, as SpawnNode does to fetch a color.
/// </summary>
public static class Messenger<Type1>
{
    /// <summary>
    /// GameObject & instance ID required for context sensitive messaging.
    /// </summary>
    public static void AddListener(GameObject GameObject, string EventName, Callback<Type1> Handler)
    {
        MessengerInternal.OnListenerAdding(new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode()), Handler);
    }

    public static void RemoveListener(GameObject GameObject, string EventName, Callback<Type1> Handler)
    {
        MessengerInternal.OnListenerRemoving(new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode()), Handler);
    }

    public static bool Broadcast(GameObject GameObject, string EventName, ref Type1 Argument1)
    {
        // Defaults to walking the children.
        return Broadcast(GameObject, EventName, ref Argument1, false);
    }

    /// <summary>
    /// IgnoreChildren limits delivery to this object only. When it is false, each child is reached
    /// through the overload that defaults it to false, so descendants always walk their own
    /// subtrees.
    /// </summary>
    public static bool Broadcast(GameObject GameObject, string EventName, ref Type1 Argument1, bool IgnoreChildren)
    {
        bool eventSuccessful = false;

        Delegate del;
        KeyValuePair<GameObject, int> gameObjectKeyObject = new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode());
        if (MessengerInternal.s_EventRegistry.TryGetValue(gameObjectKeyObject, out del))
        {
            Callback<Type1> Callback = del as Callback<Type1>;
            if (Callback != null)
            {
                // Argument1 refers to the caller's variable through every level of the recursion.
                // A value set by a handler on the parent is therefore what the children's handlers
                // receive.
                Callback(ref Argument1);
                eventSuccessful = true;
            }
            else
            {
                throw new Exception(string.Format("Broadcasting message {0} but listeners have a different signature than the broadcaster.", gameObjectKeyObject.Value));
            }
        }

        if (!IgnoreChildren)
        {
            foreach (Transform child in GameObject.transform)
            {
                Broadcast(child.gameObject, EventName, ref Argument1);
            }
        }

        return eventSuccessful;
    }

    /// <summary>
    /// Broadcasts to all game objects that registers to event.
    /// </summary>
    public static bool BroadcastToAllListeners(string EventName, ref Type1 Argument1)
    {
        bool eventSuccessful = false;
        System.Collections.ArrayList outValue = null;
        MessengerInternal.OnBroadcastToAll(EventName, ref outValue);

        if (outValue != null)
        {
            // Same cast rule as the zero-argument version: each stored delegate must be exactly
            // Callback<Type1>.
            foreach (Callback<Type1> Callback in outValue)
            {
                Callback(ref Argument1);
            }

            eventSuccessful = true;
        }

        return eventSuccessful;
    }
}
/// <summary>
/// Two-argument front end. Spawnable broadcasts SpawnableDespawned through it with the despawned
/// object and the object that spawned it.
/// </summary>
public static class Messenger<Type1, Type2>
{
    /// <summary>
    /// GameObject & instance ID required for context sensitive messaging.
    /// </summary>
    public static void AddListener(GameObject GameObject, string EventName, Callback<Type1, Type2> Handler)
    {
        MessengerInternal.OnListenerAdding(new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode()), Handler);
    }

    public static void RemoveListener(GameObject GameObject, string EventName, Callback<Type1, Type2> Handler)
    {
        MessengerInternal.OnListenerRemoving(new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode()), Handler);
    }

    public static bool Broadcast(GameObject GameObject, string EventName, ref Type1 Argument1, ref Type2 Argument2)
    {
        return Broadcast(GameObject, EventName, ref Argument1, ref Argument2, false);
    }

    public static bool Broadcast(GameObject GameObject, string EventName, ref Type1 Argument1, ref Type2 Argument2, bool IgnoreChildren)
    {
        bool eventSuccessful = false;

        Delegate del;
        KeyValuePair<GameObject, int> gameObjectKeyObject = new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode());
        if (MessengerInternal.s_EventRegistry.TryGetValue(gameObjectKeyObject, out del))
        {
            Callback<Type1, Type2> Callback = del as Callback<Type1, Type2>;
            if (Callback != null)
            {
                // Both arguments refer to the caller's variables, so changes made by a handler
                // carry over to later handlers, to the children and back to the caller.
                Callback(ref Argument1, ref Argument2);
                eventSuccessful = true;
            }
            else
            {
                throw new Exception(string.Format("Broadcasting message {0} but listeners have a different signature than the broadcaster.", gameObjectKeyObject.Value));
            }
        }

        if (!IgnoreChildren)
        {
            foreach (Transform child in GameObject.transform)
            {
                Broadcast(child.gameObject, EventName, ref Argument1, ref Argument2);
            }
        }

        return eventSuccessful;
    }

    /// <summary>
    /// Broadcasts to all game objects that registers to event.
    /// </summary>
    public static bool BroadcastToAllListeners(string EventName, ref Type1 Argument1, ref Type2 Argument2)
    {
        bool eventSuccessful = false;
        System.Collections.ArrayList outValue = null;
        MessengerInternal.OnBroadcastToAll(EventName, ref outValue);

        if (outValue != null)
        {
            foreach (Callback<Type1, Type2> Callback in outValue)
            {
                Callback(ref Argument1, ref Argument2);
            }

            eventSuccessful = true;
        }

        return eventSuccessful;
    }
}
/// <summary>
/// Three-argument front end. It has no IgnoreChildren overload, so Broadcast always walks the whole
/// subtree.
/// </summary>
public static class Messenger<Type1, Type2, Type3>
{
    /// <summary>
    /// GameObject & instance ID required for context sensitive messaging.
    /// </summary>
    public static void AddListener(GameObject GameObject, string EventName, Callback<Type1, Type2, Type3> Handler)
    {
        MessengerInternal.OnListenerAdding(new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode()), Handler);
    }

    public static void RemoveListener(GameObject GameObject, string EventName, Callback<Type1, Type2, Type3> Handler)
    {
        MessengerInternal.OnListenerRemoving(new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode()), Handler);
    }

    public static bool Broadcast(GameObject GameObject, string EventName, ref Type1 Argument1, ref Type2 Argument2, ref Type3 Argument3)
    {
        bool eventSuccessful = false;

        Delegate del;
        KeyValuePair<GameObject, int> gameObjectKeyObject = new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode());
        if (MessengerInternal.s_EventRegistry.TryGetValue(gameObjectKeyObject, out del))
        {
            Callback<Type1, Type2, Type3> Callback = del as Callback<Type1, Type2, Type3>;
            if (Callback != null)
            {
                Callback(ref Argument1, ref Argument2, ref Argument3);
                eventSuccessful = true;
            }
            else
            {
                throw new Exception(string.Format("Broadcasting message {0} but listeners have a different signature than the broadcaster.", gameObjectKeyObject.Value));
            }
        }

        foreach (Transform child in GameObject.transform)
        {
            Broadcast(child.gameObject, EventName, ref Argument1, ref Argument2, ref Argument3);
        }

        return eventSuccessful;
    }

    /// <summary>
    /// Broadcasts to all game objects that registers to event.
    /// </summary>
    public static bool BroadcastToAllListeners(string EventName, ref Type1 Argument1, ref Type2 Argument2, ref Type3 Argument3)
    {
        bool eventSuccessful = false;
        System.Collections.ArrayList outValue = null;
        MessengerInternal.OnBroadcastToAll(EventName, ref outValue);

        if (outValue != null)
        {
            foreach (Callback<Type1, Type2, Type3> Callback in outValue)
            {
                Callback(ref Argument1, ref Argument2, ref Argument3);
            }

            eventSuccessful = true;
        }

        return eventSuccessful;
    }
}

/// <summary>
/// Four-argument front end. Like the three-argument one, its Broadcast always recurses into the
/// children.
/// </summary>
public static class Messenger<Type1, Type2, Type3, Type4>
{
    /// <summary>
    /// GameObject & instance ID required for context sensitive messaging.
    /// </summary>
    public static void AddListener(GameObject GameObject, string EventName, Callback<Type1, Type2, Type3, Type4> Handler)
    {
        MessengerInternal.OnListenerAdding(new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode()), Handler);
    }

    public static void RemoveListener(GameObject GameObject, string EventName, Callback<Type1, Type2, Type3, Type4> Handler)
    {
        MessengerInternal.OnListenerRemoving(new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode()), Handler);
    }

    public static bool Broadcast(GameObject GameObject, string EventName, ref Type1 Argument1, ref Type2 Argument2, ref Type3 Argument3, ref Type4 Argument4)
    {
        bool eventSuccessful = false;

        Delegate del;
        KeyValuePair<GameObject, int> gameObjectKeyObject = new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode());
        if (MessengerInternal.s_EventRegistry.TryGetValue(gameObjectKeyObject, out del))
        {
            Callback<Type1, Type2, Type3, Type4> Callback = del as Callback<Type1, Type2, Type3, Type4>;
            if (Callback != null)
            {
                Callback(ref Argument1, ref Argument2, ref Argument3, ref Argument4);
                eventSuccessful = true;
            }
            else
            {
                throw new Exception(string.Format("Broadcasting message {0} but listeners have a different signature than the broadcaster.", gameObjectKeyObject.Value));
            }
        }

        foreach (Transform child in GameObject.transform)
        {
            Broadcast(child.gameObject, EventName, ref Argument1, ref Argument2, ref Argument3, ref Argument4);
        }

        return eventSuccessful;
    }

    /// <summary>
    /// Broadcasts to all game objects that registers to event.
    /// </summary>
    public static bool BroadcastToAllListeners(string EventName, ref Type1 Argument1, ref Type2 Argument2, ref Type3 Argument3, ref Type4 Argument4)
    {
        bool eventSuccessful = false;
        System.Collections.ArrayList outValue = null;
        MessengerInternal.OnBroadcastToAll(EventName, ref outValue);

        if (outValue != null)
        {
            foreach (Callback<Type1, Type2, Type3, Type4> Callback in outValue)
            {
                Callback(ref Argument1, ref Argument2, ref Argument3, ref Argument4);
            }

            eventSuccessful = true;
        }

        return eventSuccessful;
    }
}
/// <summary>
/// Five-argument front end, with the same lookup, cast and depth-first child walk as the smaller
/// versions.
/// </summary>
public static class Messenger<Type1, Type2, Type3, Type4, Type5>
{
    /// <summary>
    /// GameObject & instance ID required for context sensitive messaging.
    /// </summary>
    public static void AddListener(GameObject GameObject, string EventName, Callback<Type1, Type2, Type3, Type4, Type5> Handler)
    {
        MessengerInternal.OnListenerAdding(new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode()), Handler);
    }

    public static void RemoveListener(GameObject GameObject, string EventName, Callback<Type1, Type2, Type3, Type4, Type5> Handler)
    {
        MessengerInternal.OnListenerRemoving(new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode()), Handler);
    }

    public static bool Broadcast(GameObject GameObject, string EventName, ref Type1 Argument1, ref Type2 Argument2, ref Type3 Argument3, ref Type4 Argument4, ref Type5 Argument5)
    {
        bool eventSuccessful = false;

        Delegate del;
        KeyValuePair<GameObject, int> gameObjectKeyObject = new KeyValuePair<GameObject, int>(GameObject, EventName.GetHashCode());
        if (MessengerInternal.s_EventRegistry.TryGetValue(gameObjectKeyObject, out del))
        {
            Callback<Type1, Type2, Type3, Type4, Type5> Callback = del as Callback<Type1, Type2, Type3, Type4, Type5>;
            if (Callback != null)
            {
                Callback(ref Argument1, ref Argument2, ref Argument3, ref Argument4, ref Argument5);
                eventSuccessful = true;
            }
            else
            {
                throw new Exception(string.Format("Broadcasting message {0} but listeners have a different signature than the broadcaster.", gameObjectKeyObject.Value));
            }
        }

        foreach (Transform child in GameObject.transform)
        {
            Broadcast(child.gameObject, EventName, ref Argument1, ref Argument2, ref Argument3, ref Argument4, ref Argument5);
        }
        return eventSuccessful;
    }

    /// <summary>
    /// Broadcasts to all game objects that registers to event.
    /// </summary>
    public static bool BroadcastToAllListeners(string EventName, ref Type1 Argument1, ref Type2 Argument2, ref Type3 Argument3, ref Type4 Argument4, ref Type5 Argument5)
    {
        bool eventSuccessful = false;
        System.Collections.ArrayList outValue = null;
        MessengerInternal.OnBroadcastToAll(EventName, ref outValue);

        if (outValue != null)
        {
            foreach (Callback<Type1, Type2, Type3, Type4, Type5> Callback in outValue)
            {
                // Each listener in turn receives the same five variables by ref, so later
                // listeners see what earlier ones wrote.
                Callback(ref Argument1, ref Argument2, ref Argument3, ref Argument4, ref Argument5);
            
            }

            eventSuccessful = true;
        }

        return eventSuccessful;
    }
}
