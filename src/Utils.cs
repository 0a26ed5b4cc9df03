/*
 * Shared helpers: a depth-first search for a named descendant, a reachability check, comma
 * grouping and the local day of the year.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Utils
{
    /// <summary>Finds a descendant by name at any depth, inactive ones too.</summary>
    public static Transform FindDeepChild(Transform parent, string name)
    {
        // The first child's whole subtree is searched before its next sibling, so the first match
        // in that order wins; no match gives null.
        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindDeepChild(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static bool IsInternetReachable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static string ToCommaSeparate(long number)
    {
        // 1234567 gives 1,234,567 whatever the device's locale.
        return number.ToString("N0", CultureInfo.InvariantCulture);
    }

    public static int GetCurrentDayOfYear()
    {
        return DateTime.Now.DayOfYear;
    }
}
