// Stand-in for the Unity Ads package: no ad network. It counts the ads shown and reports each as finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
    public static class Advertisement
    {
        public static int shown;
        public static void Show() => shown++;
        public static void Show(string placementId, ShowOptions showOptions)
        {
            shown++;
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
