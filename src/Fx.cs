using UnityEngine;

public static class Fx
{
    /// <summary>Swells the object and brings it back once.</summary>
    public static void SetBounce(GameObject go)
    {
        go.transform.localScale = Vector3.one;
        LeanTween.scale(go, Vector3.one * 1.2f, 0.2f).setLoopPingPong(1);
    }
}
