using UnityEngine;
using System.Collections;
using System;
using System.Reflection;
using System.Collections.Generic;

/// <summary>
/// A utility class for functions involving time utilities and delayed functions in defined coroutines.
/// </summary>
public class TimeUtils
{
    /// <summary>
    /// Invokes an action a certain amount frames after being called. 0 frames mean it happens immediately.
    /// </summary>
    /// <param name="component">The MonoBehaviour component from which the coroutine will be called. Since TimeUtils does not derives from MonoBehaviour, you must provide for a class to run it.</param>
    /// <param name="frames">The amount of frames to wait until action gets called since StartCoroutine was called.</param>
    /// <param name="callback">The action to be executed.</param>
    public static void InvokeAfterFrames(MonoBehaviour component, int frames, Action callback)
    {
        // The coroutine runs on this component, so it halts if that object is disabled or
        // destroyed.
        if (component == null)
        {
            throw new ArgumentNullException("component");
        }
        component.StartCoroutine(_InvokeAfterFrames(frames, callback));
    }

    //Actual function that performs a delayed invokation.
    private static IEnumerator _InvokeAfterFrames(int frames, Action callback)
    {
        int frame = 0;
        // With zero or fewer frames, the callback runs synchronously inside StartCoroutine; with
        // 2, it runs two frames later.
        while(frame < frames)
        {
            frame += 1;
            yield return null;
        }
        // A null callback fails only here, when the call fires, not when it is scheduled.
        callback();
    }

    /// <summary>
    /// Invokes an action located in the class by its name after a certain amount of frames after being called. 0 frames mean it happens immediately when specified.
    /// </summary>
    /// <param name="caller">The instance of the class from which the callback function is located.</param>
    /// <param name="frames">The amount of frames to wait until action gets called since StartCoroutine was called.</param>
    /// <param name="callbackName">The name of the function to be called.</param>
    /// <param name="parameters">The parameters of the function to be called.</param>
    public static void InvokeAfterFrames(MonoBehaviour component, object caller, float frames, string callbackName, params object[] parameters)
    {
        if (component == null)
        {
            throw new ArgumentNullException("component");
        }
        if (caller == null)
        {
            throw new ArgumentNullException("caller");
        }
        component.StartCoroutine(_InvokeAfterFrames(caller, frames, callbackName, parameters));
    }

    //Actual function that performs a delayed invokation.
    private static IEnumerator _InvokeAfterFrames(object caller, float frames, string callbackName, params object[] parameters)
    {
        int frame = 0;
        // The frame count is a float, so a fractional count rounds up, e.g. 1.5 waits two frames.
        while (frame < frames)
        {
            frame += 1;
            yield return null;
        }
        // Only instance methods are found, public or not. The name is resolved when the call
        // fires, so a renamed method fails only at run time, and an overloaded name is ambiguous.
        MethodInfo method = caller.GetType().GetMethod(callbackName,
            BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
        // The parameters must match the method's signature in count and type.
        method.Invoke(caller, parameters);
    }

    /// <summary>
    /// Invokes an action a certain amount seconds after being called. 0 seconds mean it happens immediately. It does not work when timescale is 0.
    /// </summary>
    /// <param name="component">The MonoBehaviour component from which the coroutine will be called. Since TimeUtils does not derives from MonoBehaviour, you must provide for a class to run it.</param>
    /// <param name="time">The amount of seconds to wait until action gets called since StartCoroutine was called.</param>
    /// <param name="callback">The action to be executed.</param>
    public static void InvokeAfterTime(MonoBehaviour component, float time, Action callback)
    {
        if (component == null)
        {
            throw new ArgumentNullException("component");
        }
        component.StartCoroutine(_InvokeAfterTime(time, callback));
    }

    //Actual function that performs a delayed invokation.
    private static IEnumerator _InvokeAfterTime(float time, Action callback)
    {
        // WaitForSeconds counts scaled time, so the wait stalls while timeScale is 0.
        yield return new WaitForSeconds(time);
        callback();
    }

    /// <summary>
    /// Invokes an action located in the class by its name after a certain amount seconds after being called. 0 seconds mean it happens immediately when specified.
    /// </summary>
    /// <param name="caller">The instance of the class from which the callback function is located.</param>
    /// <param name="time">The amount of seconds to wait until action gets called since StartCoroutine was called.</param>
    /// <param name="callbackName">The name of the function to be called.</param>
    /// <param name="parameters">The parameters of the function to be called.</param>
    public static void InvokeAfterTime(MonoBehaviour component, object caller, float time, string callbackName, params object[] parameters)
    {
        if (component == null)
        {
            throw new ArgumentNullException("component");
        }
        if (caller == null)
        {
            throw new ArgumentNullException("caller");
        }
        component.StartCoroutine(_InvokeAfterTime(caller, time, callbackName, parameters));
    }

    //Actual function that performs a delayed invokation.
    private static IEnumerator _InvokeAfterTime(object caller, float time, string callbackName, params object[] parameters)
    {
        // As with the action overload, the wait uses scaled time before the name is resolved.
        yield return new WaitForSeconds(time);
        MethodInfo method = caller.GetType().GetMethod(callbackName,
            BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
        method.Invoke(caller, parameters);
    }
}
