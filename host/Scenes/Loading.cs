// Scene "Loading".
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        public static void Loading()
        {
            // Only the bar that lets the target scene start (the flow's issue fills this scene).
            var canvas = Ui("LoadingCanvas").T();
            Add<LoadProgressBar>(Obj("LoadProgressBar", canvas), "loadIm", Image("LoadingBar", canvas), "loadBack", Image("LoadingBack", canvas),
                "loadingText", Label("LoadingText", canvas, "Loading"), "TapText", Label("TapText", canvas, "Tap to continue", false));
        }
    }
}
