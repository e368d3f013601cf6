// Scene "select" (build index 1): the older two-train select screen that NMenu's play button loads.
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Register hands this method to SceneManager.AddScene under the name "select"; it builds
        /// every object of the screen.
        /// </summary>
        public static void Select()
        {
            var look1 = Obj("LookTrain1");
            // Each look point is 2 above its train at the same x (-4 or 4) and 8 in front of it,
            // between the trains and CameraStart at z -16.
            look1.transform.position = new Vector3(-4, 2, -8);
            var look2 = Obj("LookTrain2");
            look2.transform.position = new Vector3(4, 2, -8);
            var start = Obj("CameraStart");
            start.transform.position = new Vector3(0, 6, -16);
            Obj("Train1").transform.position = new Vector3(-4, 0, 0);
            Obj("Train2").transform.position = new Vector3(4, 0, 0);
            var camera = Obj("SelectCamera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            var curve = AnimationCurve.Linear(0, 0, 1, 1);
            // One linear 0-to-1 curve serves both the camera move and the lock panel fade; the
            // move starts at CameraStart and heads for LookTrain1.
            var move = Add<TweenTransform>(camera, "Curve", curve, "From", start.T(), "To", look1.T(), "Speed", 0.5f);

            var c = Ui("SelectCanvas");
            c.AddComponent<Canvas>();
            var lockPanel = Ui("LockPanel", c.T());
            // The lock panel starts invisible, and its fade stays disabled until something turns
            // it on.
            lockPanel.AddComponent<CanvasGroup>().alpha = 0;
            var fade = Add<TweenAlpha>(lockPanel, "Curve", curve, "From", 0f, "To", 1f, "Speed", 2f);
            fade.enabled = false;
            Label("NeedUnlockTitle", lockPanel.T(), "Stations to unlock:");
            var play = Icon("PlayGameButton", c.T(), null, "play");
            var select = Add<SelectController>(Obj("SelectController"), "Scores", Label("Scores", c.T()), "Lock", fade,
                "needUnlock", Label("NeedUnlock", lockPanel.T()), "PlayGameButton", play.image, "MainCam", move,
                "LookTrain_1", look1.T(), "LookTrain_2", look2.T(), "needScores", 1000);
            // The play image is hidden at start; SelectController holds it as PlayGameButton.
            play.image.enabled = false;
            // The listener is added only here because playscene belongs to the SelectController
            // built just above.
            play.onClick.AddListener(select.playscene);
            Icon("ChangeTrainButton", c.T(), select.ChangeTrain, "change train");
            Icon("MainScreenButton", c.T(), select.OnMainScreen, "main screen");
        }
    }
}
