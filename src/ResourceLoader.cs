/*
 * Wraps Resources.Load with a per-path cache; assets loaded with keep stay in it for the rest of
 * the program.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceLoader
{
    public static readonly ResourceLoader Ins = new ResourceLoader();
    private readonly Dictionary<string, Object> kept = new Dictionary<string, Object>();

    public T Load<T>(string path) where T : Object
    {
        return Load<T>(path, false);
    }

    /// <summary>An asset loaded with keep set is handed out again on the next call.</summary>
    public T Load<T>(string path, bool keep) where T : Object
    {
        // A kept entry of another type is skipped and loaded again; a null load is stored but
        // never matches, so it is retried on the next call.
        if (kept.TryGetValue(path, out Object asset) && asset is T keptAsset)
        {
            return keptAsset;
        }
        T loaded = Resources.Load<T>(path);
        if (keep)
        {
            kept[path] = loaded;
        }
        return loaded;
    }

    public Object GetMiscResource(string name)
    {
        return Load<Object>("Misc/" + name, true);
    }
}
