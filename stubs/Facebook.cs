// Stand-in for the Facebook SDK (a sign-in service, not rebuilt here), written from this project's
// calls: Init completes at once and says so in the log; a reset engine is a new launch.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        static FB() { Engine.Resetting += () => IsInitialized = false; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Debug.Log("[facebook] initialized");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Debug.Log("[facebook] app activated");
    }
}
