using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class DRALAVELUtils
{
    /// <summary>
    /// Stores a list of plain values (int, float, bool, string): the count under prefix +
    /// countKey, and item i under prefix + i.
    /// </summary>
    public static void SaveToStorageSimpleDataList<T>(List<T> list, StorageBase storage, string countKey, string prefix)
    {
        storage.SetValue(prefix + countKey, list.Count);
        for (int i = 0; i < list.Count; i++)
        {
            storage.SetValue(prefix + i, list[i]);
        }
    }

    /// <summary>
    /// Replaces the list's items with the stored ones.
    /// </summary>
    public static void LoadFromStorageSimpleDataList<T>(List<T> list, StorageBase storage, string countKey, string prefix)
    {
        list.Clear();
        int count = storage.LoadValue(prefix + countKey, 0);
        for (int i = 0; i < count; i++)
        {
            list.Add(storage.LoadValue(prefix + i, default(T)));
        }
    }

    public static int GetEnumLength<T>() where T : struct
    {
        return Enum.GetValues(typeof(T)).Length;
    }

    public static T GetRandomEnumItem<T>() where T : struct
    {
        Array items = Enum.GetValues(typeof(T));
        return (T)items.GetValue(UnityEngine.Random.Range(0, items.Length));
    }

    /// <summary>
    /// Calls the action once for every value of the enum, in order of value, with the value as an
    /// int.
    /// </summary>
    public static void PerfomOnEllEnumItems<T>(Action<int> action) where T : struct
    {
        foreach (object item in Enum.GetValues(typeof(T)))
        {
            action(Convert.ToInt32(item));
        }
    }

    /// <summary>
    /// A coroutine: once the frame is drawn, reads the screen's lower left width x height pixels
    /// into a new texture and hands it to the callback.
    /// </summary>
    public static IEnumerator MakeScreenshotAsync(int width, int height, Action<Texture2D> callback)
    {
        yield return new WaitForEndOfFrame();

        var screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
        screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenshot.Apply();

        callback.SafeInvoke(screenshot);
    }
}
