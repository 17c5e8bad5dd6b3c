// Stand-in for the Facebook SDK for Unity (Facebook.Unity): Init succeeds at once, ActivateApp logs.
using System;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInit, HideUnityDelegate onHide)
        {
            IsInitialized = true;
            onInit?.Invoke();
        }

        public static void ActivateApp() => Console.WriteLine("[Facebook] app activated");
    }
}
