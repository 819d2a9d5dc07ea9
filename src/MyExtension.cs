/*
 * Adds an in-place Fisher-Yates shuffle to List<T>, drawing from one shared System.Random; lists
 * of zero or one item stay unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public static class MyExtension
{
    public static void Shuffle<T>(this List<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    static System.Random rng = new System.Random();
}
