// Stand-in for the ad SDK's application events: the app being paused and resumed by the system.
// A console run is never paused by the system: the host's background and foreground commands raise them.
using System;

namespace AMEvents
{
    public static class AMEvents
    {
        public static event Action PauseEvent;
        public static event Action ResumeEvent;

        /// <summary>The system sends the app to the background (the host's way in).</summary>
        public static void SendPause() { PauseEvent?.Invoke(); }

        /// <summary>The app comes back to the foreground (the host's way in).</summary>
        public static void SendResume() { ResumeEvent?.Invoke(); }
    }
}
