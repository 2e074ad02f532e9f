using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action after a delay in game time, from a coroutine on a hidden object that outlives
/// scene loads.
/// </summary>
public class bl_Invoker : MonoBehaviour
{
    private static bl_Invoker _instance;

    public static void InvokeDelayed(Action action, float delay)
    {
        if (_instance == null)
        {
            GameObject invoker = new GameObject("bl_Invoker");
            DontDestroyOnLoad(invoker);
            _instance = invoker.AddComponent<bl_Invoker>();
        }
        _instance.StartCoroutine(RunDelayed(action, delay));
    }

    static IEnumerator RunDelayed(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }
}
