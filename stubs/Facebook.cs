// Stand-in for Facebook's SDK (Facebook.Unity): the members the game calls. Init completes at once
// and an invite completes with no error; nothing reaches a network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IAppInviteResult
    {
        string Error { get; }
    }

    public interface IAppRequestResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IEnumerable<string> To { get; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, Action<IAppInviteResult> callback)
            {
                Debug.Log("Facebook: invite sent");
                callback(new InviteResult());
            }
        }

        private class InviteResult : IAppInviteResult
        {
            public string Error => null;
        }
    }
}
