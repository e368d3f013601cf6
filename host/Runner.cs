// The host's command runner: the commands of a player (tap, press, slide, drag, pinch, key, wait), the system's
// (network, background, foreground) and the reports (scene, prefs), over the engine stand-in's frame loop.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public class Runner
    {
        /// <summary>One frame of game time.</summary>
        public const float Frame = 0.02f;
        readonly TextWriter output;

        public Runner(TextWriter output) { this.output = output; }

        public bool Quit => Engine.QuitRequested;

        public void Start(string prefsFile, int seed)
        {
            PlayerPrefs.Open(prefsFile);
            UnityEngine.Random.InitState(seed);
            Scenes.Register();
            Engine.LoadNow(0);
            Engine.Step(Frame);
        }

        public void Stop() { PlayerPrefs.Save(); }

        public void Wait(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f && !Quit; t += Frame) Engine.Step(Frame);
        }

        public void Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "scene": Scene(); View(); break;
                case "prefs":
                    foreach (var p in PlayerPrefs.All) output.WriteLine(p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
                    break;
                case "tap": Pointer(arg, EventTriggerType.PointerDown, EventTriggerType.PointerUp, EventTriggerType.PointerClick); break;
                case "press": Input.Hold(true); Pointer(arg, EventTriggerType.PointerDown); break;
                case "release": Input.Hold(false); Pointer(arg, EventTriggerType.PointerUp); break;
                case "slide": Slide(arg); break;
                case "drag":
                    // One finger moves DX, DY pixels over one frame.
                    string[] d = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (d.Length == 2 && Number(d[0], out float dx) && Number(d[1], out float dy))
                        Fingers(Finger(0, 0, dx, dy));
                    else output.WriteLine("drag takes DX DY");
                    break;
                case "pinch":
                    // Two fingers 400 pixels apart: the first holds still, the second moves D pixels away from it (towards it when D < 0).
                    if (Number(arg, out float spread)) Fingers(Finger(0, -200, 0, 0), Finger(1, 200, spread, 0));
                    else output.WriteLine("pinch takes D");
                    break;
                case "key":
                    // Several keys (key F U N) are down together.
                    string[] keys = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    string bad = keys.FirstOrDefault(k => !Enum.TryParse(k, true, out KeyCode _));
                    if (keys.Length > 0 && bad == null) { foreach (string k in keys) Input.Press(Enum.Parse<KeyCode>(k, true)); Engine.Step(Frame); }
                    else output.WriteLine("no key " + (bad ?? arg));
                    break;
                case "wait":
                    if (Number(arg, out float s)) Wait(s);
                    else output.WriteLine("wait takes seconds");
                    break;
                case "network":
                    // The player's phone going offline or back online.
                    if (arg == "on" || arg == "off")
                    {
                        Application.internetReachability = arg == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                        Engine.Step(Frame);
                    }
                    else output.WriteLine("network takes on or off");
                    break;
                case "background":
                case "foreground":
                    // The system pauses or resumes the app: the engine's message, then the ad SDK's event.
                    Engine.SendToAll("OnApplicationPause", words[0] == "background");
                    if (words[0] == "background") AMEvents.AMEvents.SendPause(); else AMEvents.AMEvents.SendResume();
                    Engine.Step(Frame);
                    break;
                case "quit": Application.Quit(); break;
                default: output.WriteLine("unknown command " + words[0]); break;
            }
        }

        /// <summary>A number as the commands write it (a point for decimals).</summary>
        static bool Number(string s, out float v) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);

        /// <summary>A finger X pixels right of the screen's centre that moved DX, DY to get where it is.</summary>
        static Touch Finger(int id, float x, float dx, float dy) => new Touch { fingerId = id, deltaPosition = new Vector2(dx, dy),
            phase = dx == 0 && dy == 0 ? TouchPhase.Stationary : TouchPhase.Moved, position = new Vector2(Screen.width / 2 + x + dx, Screen.height / 2 + dy) };

        static void Fingers(params Touch[] touches)
        {
            Input.Fingers(touches);
            Engine.Step(Frame);
        }

        /// <summary>The camera that shows the picture (the deepest one on, the later one of equals): where it
        /// looks (up is a positive pitch) and where it is.</summary>
        void View()
        {
            Camera view = UnityEngine.Object.FindObjectsOfType<Camera>().Where(c => c.enabled && c.targetTexture == null).OrderBy(c => c.depth).LastOrDefault();
            if (view == null) return;
            Vector3 e = view.transform.eulerAngles, at = view.transform.position;
            output.WriteLine("  camera " + view.name + ": yaw " + Mathf.RoundToInt(Mathf.DeltaAngle(0, e.y)) + ", pitch " + -Mathf.RoundToInt(Mathf.DeltaAngle(0, e.x))
                + ", at (" + Metres(at.x) + ", " + Metres(at.y) + ", " + Metres(at.z) + ")");
        }

        /// <summary>To a tenth of a metre, with no minus on a zero.</summary>
        static string Metres(float v) => (Mathf.Round(v * 10) / 10 + 0f).ToString("0.0", CultureInfo.InvariantCulture);

        void Scene()
        {
            output.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            foreach (Graphic g in UnityEngine.Object.FindObjectsOfType<Graphic>())
            {
                if (!g.enabled || Hidden(g.transform)) continue;
                if (g is Text t && !string.IsNullOrEmpty(t.text)) output.WriteLine("  " + t.name + ": " + t.text.Replace("\n", " | "));
                if (g is Image i && i.sprite != null && !string.IsNullOrEmpty(i.sprite.name)) output.WriteLine("  " + i.name + ": " + Picture(i));
            }
            // Texts in the world, such as the cab's display.
            foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>())
                if (!string.IsNullOrEmpty(t.text)) output.WriteLine("  " + t.name + ": " + t.text.Replace("\n", " | "));
        }

        /// <summary>Whether a CanvasGroup faded under 5% alpha hides this object.</summary>
        static bool Hidden(Transform t)
        {
            for (; t != null; t = t.parent)
                if (t.GetComponent<CanvasGroup>() is CanvasGroup group && group.enabled && group.alpha < 0.05f) return true;
            return false;
        }

        /// <summary>An image as a player sees it: its sprite, how much of it shows when it is a bar
        /// (filled or scaled down), and its tint.</summary>
        static string Picture(Image i)
        {
            string s = i.sprite.name;
            float shown = (i.type == Image.Type.Filled ? i.fillAmount : 1) * Mathf.Clamp01(i.rectTransform.localScale.x);
            if (shown < 1) s += " " + Mathf.RoundToInt(shown * 100) + "%";
            Color32 c = i.color;
            if (i.color != Color.white) s += " #" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
            return s;
        }

        GameObject Find(string name)
        {
            GameObject g = GameObject.Find(name);
            if (g == null) output.WriteLine("no active object " + name);
            return g;
        }

        void Pointer(string name, params EventTriggerType[] kinds)
        {
            if (name == "BannerCross" && GameObject.Find(name) == null)
            {
                // The ad banner is drawn by the ad SDK over the scene, not by a scene object.
                AMEvents.Ad.ClickCross();
                Engine.Step(Frame);
                return;
            }
            GameObject g = Find(name);
            if (g == null) return;
            // A tap hits an object through its own graphic: with that graphic switched off it takes none.
            Graphic shown = g.GetComponent<Graphic>();
            if (shown != null && !shown.enabled) { Engine.Step(Frame); return; }
            var data = new PointerEventData(EventSystem.current);
            foreach (var kind in kinds)
            {
                foreach (var c in g.GetComponents<Component>().ToArray())
                {
                    if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                    if (c is EventTrigger trigger) trigger.Raise(kind, data);
                    else if (kind == EventTriggerType.PointerDown && c is IPointerDownHandler down) down.OnPointerDown(data);
                    else if (kind == EventTriggerType.PointerUp && c is IPointerUpHandler up) up.OnPointerUp(data);
                    else if (kind == EventTriggerType.PointerClick && c is IPointerClickHandler click) click.OnPointerClick(data);
                }
            }
            Engine.Step(Frame);
        }

        void Slide(string arg)
        {
            int space = arg.LastIndexOf(' ');
            if (space < 0 || !Number(arg.Substring(space + 1), out float v))
            {
                output.WriteLine("slide takes a name and a value");
                return;
            }
            GameObject g = Find(arg.Substring(0, space));
            if (g == null) return;
            Slider slider = g.GetComponent<Slider>();
            if (slider == null) { output.WriteLine(g.name + " has no slider"); return; }
            slider.value = v;
            Engine.Step(Frame);
        }
    }
}
