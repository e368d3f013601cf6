// Stand-in for the ad SDK's application events: the app being paused and resumed by the system.
// A console run is never paused by the system, so these are never raised.
using System;

namespace AMEvents
{
    public static class AMEvents
    {
        public static event Action PauseEvent;
        public static event Action ResumeEvent;
    }
}
