/*
 * Random-pick and lookup helpers for arrays, plus a lister for a Transform's children. RandomArray
 * builds on RandomItem and draws one element per slot. When fewer items are asked for than the
 * array holds, it redraws until the pick is not already among the filled slots.
 */
using System;
using UnityEngine;

public static class ArrayExtensions
{
    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the index is 0..Length-1. On an
    /// empty array Range(0,0) gives 0 and the indexer throws IndexOutOfRangeException.
    /// </summary>
    public static T RandomItem<T>(this T[] array) =>
        array[UnityEngine.Random.Range(0, array.Length)];

    public static T[] RandomArray<T>(this T[] array, int count)
    {
        var items = new T[count];
        for (int i = 0; i < count; i++)
        {
            // Picks are distinct only when count is below Length: 3 from 5 items never repeat a
            // value, but 5 from 5 may.
            if (count < array.Length)
            {
                var item = array.RandomItem();
                while (Array.IndexOf(items, item, 0, i) >= 0)
                    item = array.RandomItem();
                items[i] = item;
            }
            else
            {
                items[i] = array.RandomItem();
            }
        }
        return items;
    }

    public static T[] RandomArray<T>(this T[] array, int count, bool canRepeat)
    {
        var items = new T[count];
        for (int i = 0; i < count; i++)
        {
            if (count < array.Length)
            {
                var item = array.RandomItem();
                // canRepeat true skips the redraw loop, so even a count below Length may repeat
                // values.
                if (!canRepeat)
                    while (Array.IndexOf(items, item, 0, i) >= 0)
                        item = array.RandomItem();
                items[i] = item;
            }
            else
            {
                items[i] = array.RandomItem();
            }
        }
        return items;
    }

    public static bool Contains<T>(this T[] array, T obj)
    {
        for (int i = 0; i < array.Length; i++)
        {
            // Null slots are skipped, so searching for null returns false.
            if (array[i] != null && array[i].Equals(obj))
                return true;
        }
        return false;
    }

    public static Transform[] Childs(this Transform transform)
    {
        var array = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            array[i] = transform.GetChild(i);
        }
        return array;
    }
}
