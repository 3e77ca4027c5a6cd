// Stand-in for the Messenger plug-in: named events with 0, 1 or 2 arguments on src's Callback
// delegates.
using System;
using System.Collections.Generic;

/// <summary>
/// Listeners are keyed by name and combined into one delegate per name. Unlike the Messenger
/// plug-in, this stub has no RemoveListener and no permanent messages: a listener stays until
/// Cleanup, which clears every name.
/// </summary>
public static class Messenger
{
    private static readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

    public static void AddListener(string name, Callback handler)
    {
        Add(name, handler);
    }

    public static void AddListener<T>(string name, Callback<T> handler)
    {
        Add(name, handler);
    }

    public static void AddListener<T, U>(string name, Callback<T, U> handler)
    {
        Add(name, handler);
    }

    public static void Broadcast(string name)
    {
        Callback handler = Find<Callback>(name);
        if (handler != null)
        {
            handler();
        }
    }

    public static void Broadcast<T>(string name, T arg1)
    {
        Callback<T> handler = Find<Callback<T>>(name);
        if (handler != null)
        {
            handler(arg1);
        }
    }

    public static void Broadcast<T, U>(string name, T arg1, U arg2)
    {
        Callback<T, U> handler = Find<Callback<T, U>>(name);
        if (handler != null)
        {
            handler(arg1, arg2);
        }
    }

    // Forgets every listener.
    public static void Cleanup()
    {
        listeners.Clear();
    }

    private static void Add(string name, Delegate handler)
    {
        Delegate existing;
        listeners.TryGetValue(name, out existing);
        if (existing != null && existing.GetType() != handler.GetType())
        {
            throw new InvalidOperationException("Messenger: listeners of " + name + " take "
                + existing.GetType().Name + ", not " + handler.GetType().Name);
        }
        listeners[name] = Delegate.Combine(existing, handler);
    }

    private static D Find<D>(string name) where D : Delegate
    {
        Delegate existing;
        if (!listeners.TryGetValue(name, out existing) || existing == null)
        {
            return null;
        }
        D handler = existing as D;
        if (handler == null)
        {
            throw new InvalidOperationException("Messenger: listeners of " + name + " take "
                + existing.GetType().Name + ", not " + typeof(D).Name);
        }
        return handler;
    }
}
