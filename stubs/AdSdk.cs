// Stand-in for the ad SDK (RenriTiaPlugin.Adunion4Unity and AdVedioCallBack): no ad is shown. A
// rewarded video completes on the next frame and calls the callback set last; the video icon is
// an object the player can tap.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RenriTiaPlugin
{
    public class Adunion4Unity
    {
        public static readonly Adunion4Unity Instance = new Adunion4Unity();
        private GameObject videoIcon;
        private bool iconTapped;

        public void ShowVideoAd(string placement)
        {
            Debug.Log("Ad: rewarded video " + placement);
            Action complete = null;
            complete = () =>
            {
                Engine.onFrame -= complete;
                AdVedioCallBack.Instance.OnVideoComplete();
            };
            Engine.onFrame += complete;
        }

        public void ShowVideoIcon(string iconName)
        {
            if (videoIcon != null)
                return;
            videoIcon = new GameObject(iconName);
            videoIcon.AddComponent<Button>().onClick.AddListener(() => iconTapped = true);
        }

        public void HiddenVideoIcon()
        {
            if (videoIcon != null)
                UnityEngine.Object.Destroy(videoIcon);
        }

        /// <summary>True once for each tap on the video icon.</summary>
        public bool CheckInVideoIconArea()
        {
            bool tapped = iconTapped;
            iconTapped = false;
            return tapped;
        }

        public void Toast(string message) => Debug.Log("Toast: " + message);

        public void PrintChild(Transform parent)
        {
            foreach (Transform child in parent)
                Debug.Log("Child: " + child.name);
        }
    }
}

public class AdVedioCallBack
{
    public static readonly AdVedioCallBack Instance = new AdVedioCallBack();
    private Action callback;

    public void DoDelay(string placement) => Debug.Log("Ad: interstitial " + placement);

    public void SetCallback(Action onVideoComplete) => callback = onVideoComplete;

    internal void OnVideoComplete() => callback?.Invoke();
}
