// Stand-in for the SDK's social sharing: no social network is available here, so a share
// reports an error.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AMEvents
{
    public static class Sharing
    {
        public static event Action Completed;
        public static event Action Canceled;
        public static event Action<string> Error;

        public static List<string> GetSocialNetworks()
        {
            return new List<string>();
        }

        public static void Share(string network, Dictionary<string, string> fields)
        {
            Debug.Log("Sharing: " + network + " is not available");
            if (Error != null)
                Error("Sharing: " + network + " is not available");
        }
    }
}
