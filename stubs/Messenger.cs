// A small stand-in for the message bus the scripts use, not its original code: listeners kept by
// message name, written from its callers.
using System;
using System.Collections.Generic;

public enum MessengerMode
{
    REQUIRE_LISTENER,
    DONT_REQUIRE_LISTENER
}

internal static class Listeners<T> where T : Delegate
{
    private static readonly Dictionary<string, T> byMessage = new Dictionary<string, T>();

    public static void Add(string message, T listener)
    {
        byMessage[message] = (T)Delegate.Combine(Get(message, MessengerMode.DONT_REQUIRE_LISTENER), listener);
    }

    public static void Remove(string message, T listener)
    {
        byMessage[message] = (T)Delegate.Remove(Get(message, MessengerMode.DONT_REQUIRE_LISTENER), listener);
    }

    /// <summary>
    /// With REQUIRE_LISTENER, a message that nobody listens to is an error.
    /// </summary>
    public static T Get(string message, MessengerMode mode)
    {
        byMessage.TryGetValue(message, out T listeners);
        if(listeners == null && mode == MessengerMode.REQUIRE_LISTENER)
            throw new InvalidOperationException("Nobody listens to " + message);
        return listeners;
    }
}

public static class Messenger
{
    public static void AddListener(string message, Action listener) => Listeners<Action>.Add(message, listener);
    public static void RemoveListener(string message, Action listener) => Listeners<Action>.Remove(message, listener);
    public static void Broadcast(string message, MessengerMode mode = MessengerMode.REQUIRE_LISTENER) => Listeners<Action>.Get(message, mode)?.Invoke();
}

public static class Messenger<T>
{
    public static void AddListener(string message, Action<T> listener) => Listeners<Action<T>>.Add(message, listener);
    public static void RemoveListener(string message, Action<T> listener) => Listeners<Action<T>>.Remove(message, listener);
    public static void Broadcast(string message, T arg, MessengerMode mode = MessengerMode.REQUIRE_LISTENER) => Listeners<Action<T>>.Get(message, mode)?.Invoke(arg);
}
