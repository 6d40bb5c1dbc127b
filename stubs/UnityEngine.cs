// Stand-in for the Unity engine: only the UnityEngine members that src/ calls, plus the player loop that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public enum KeyCode
{
    Space,
    Escape,
}

public record WaitForSecondsRealtime(float time);

public class WaitForEndOfFrame
{
}

public static class Mathf
{
    public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);

    // Equal within float rounding.
    public static bool Approximately(float a, float b) => Math.Abs(a - b) < 1e-6f;

    public static int RoundToInt(float f) => (int)Math.Round(f);
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public static class Input
{
    static KeyCode[] held = { }, before = { };

    internal static void Hold(KeyCode[] keys)
    {
        before = held;
        held = keys;
    }

    public static bool GetKey(KeyCode key) => held.Contains(key);

    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
}

public class MonoBehaviour
{
    internal readonly List<Coroutine> Coroutines = new List<Coroutine>();
    internal bool Started;

    public void StartCoroutine(IEnumerator routine)
    {
        // A coroutine runs to its first wait at once.
        var coroutine = new Coroutine();
        coroutine.Push(routine);
        if (coroutine.Step())
        {
            Coroutines.Add(coroutine);
        }
    }

    internal void Call(string method)
    {
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }
}

// A running coroutine: a yielded IEnumerator runs to its end before its caller goes on.
class Coroutine : Stack<IEnumerator>
{
    double wakeAt;

    // Runs on to the next wait once the last is over; false when the routine has ended.
    internal bool Step()
    {
        if (Player.Clock < wakeAt)
        {
            return true;
        }
        while (Count > 0)
        {
            var top = Peek();
            if (!top.MoveNext())
            {
                Pop();
            }
            else if (top.Current is IEnumerator nested)
            {
                Push(nested);
            }
            else
            {
                wakeAt = Player.Clock + (top.Current is WaitForSecondsRealtime wait ? wait.time : 0);
                return true;
            }
        }
        return false;
    }
}

// The player loop: the host runs each frame with its length and the keys held in it.
public static class Player
{
    internal static double Clock;

    public static void Frame(float seconds, params KeyCode[] held)
    {
        Clock += seconds;
        Time.deltaTime = seconds;
        Input.Hold(held);
        // Coroutines resume first, so that any wait lasts until a later frame.
        foreach (var behaviour in SceneManager.Behaviours)
        {
            behaviour.Coroutines.RemoveAll(coroutine => !coroutine.Step());
        }
        foreach (var behaviour in SceneManager.Behaviours)
        {
            if (!behaviour.Started)
            {
                behaviour.Started = true;
                behaviour.Call("Start");
            }
        }
        foreach (var behaviour in SceneManager.Behaviours)
        {
            behaviour.Call("Update");
        }
    }
}

