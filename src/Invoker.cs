using System;
using UnityEngine;

/// <summary>Runs an action after a delay in game time, on an object that outlives scene loads.</summary>
public static class Invoker
{
    private static GameObject holder;

    public static void invoke(Action action, float delay)
    {
        if (holder == null)
        {
            holder = new GameObject("Invoker");
            UnityEngine.Object.DontDestroyOnLoad(holder);
        }
        LeanTween.delayedCall(holder, delay, action);
    }
}
