using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Functions
{
    public static void swap<T>(ref T a, ref T b)
    {
        T temp = a;
        a = b;
        b = temp;
    }

    public static Vector3 coords2d(Coordinates coordinates)
    {
        return new Vector3(coordinates.x, coordinates.y, 0);
    }

    /// <summary>
    /// "slime&amp;skeleton" gives slime and skeleton; a text with no separator gives itself.
    /// </summary>
    public static List<string> separateText(string text, char separator)
    {
        return new List<string>(text.Split(separator));
    }

    /// <summary>
    /// Binds the method of that name on target, so a button can run it.
    /// </summary>
    public static UnityAction stringFunctionToUnityAction(object target, string method)
    {
        return (UnityAction) Delegate.CreateDelegate(typeof(UnityAction), target, method);
    }
}
