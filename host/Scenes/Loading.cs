// Scene "loading": CustomLevelLoader's loading screen, the progress bar and a subway fact.
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the loading scene under one canvas. A backing image and a bar image share one
        /// sprite, and the bar's Filled type lets its fillAmount show progress. LoadProgressBar
        /// gets the bar, the back, a "Loading..." label and a tap prompt. A SubwayFactsUI gets a
        /// title label, a fact label and a durationLerp of 1.
        /// </summary>
        public static void Loading()
        {
            var c = Ui("LoadingCanvas");
            c.AddComponent<Canvas>();
            var back = Image("LoadBarBack", c.T());
            var bar = Image("LoadBar", back.transform);
            back.sprite = bar.sprite = new Sprite { name = "bar" };
            bar.type = UnityEngine.UI.Image.Type.Filled;
            var tap = Label("TapText", c.T(), "Tap to continue", false);
            Add<LoadProgressBar>(Obj("LoadProgressBar", c.T()), "loadIm", bar, "loadBack", back,
                "loadingText", Label("LoadingText", c.T(), "Loading..."), "TapText", tap);
            Add<SubwayFactsUI>(Obj("SubwayFacts", c.T()), "Main", Label("FactTitle", c.T()), "Fact", Label("Fact", c.T()), "durationLerp", 1f);
        }
    }
}
