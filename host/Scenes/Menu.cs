// Scene "menu" (build index 0): the start, the train carousel, the shop, the offers and the settings.
using System.Text.Json;
using LANVILIN;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The TrainInformation assets, from the game's data file Resources/Trains.json.</summary>
        public static TrainInformation[] Trains { get; private set; }

        /// <summary>
        /// Reads the Trains text asset and turns it into TrainInformation objects inside the lambda
        /// passed to Engine.BuildAsset. Menu sizes the depot, the movers and the selection circles
        /// from Trains.Length, so Trains has to be set before Menu runs.
        /// </summary>
        static partial void MenuAssets()
        {
            Trains = Engine.BuildAsset(() =>
            {
                string json = Resources.Load<TextAsset>("Trains").text;
                // IncludeFields is needed because System.Text.Json otherwise skips public fields,
                // and any TrainInformation data held in fields would stay at its defaults.
                var list = JsonSerializer.Deserialize<TrainInformation[]>(json, new JsonSerializerOptions { IncludeFields = true });
                // Object.name is copied from TrainName, so each asset carries its own train's
                // name.
                foreach (var t in list) t.name = t.TrainName;
                return list;
            });
        }

        /// <summary>The sound objects both menu and game scenes hold: the mixer and its sources.</summary>
        static GlobalSoundController Sound(string music)
        {
            var g = Obj("GlobalSoundController");
            var s = g.AddComponent<GlobalSoundController>();
            // A fresh mixer named Master, on which the sources below depend.
            s.mixer = new AudioMixer { name = "Master" };
            s.menuMusic = new[] { Audio(Obj("MenuMusic0", g.T()), "menu0", 120), Audio(Obj("MenuMusic1", g.T()), "menu1", 90) };
            s.gameMusic = new[] { Audio(Obj("GameMusic0", g.T()), "game0", 150), Audio(Obj("GameMusic1", g.T()), "game1", 100) };
            // Each string is used three times: as the member name passed to Set, as the child
            // object's name, and as the clip name passed to Audio. A field of
            // GlobalSoundController must therefore exist under exactly that spelling.
            foreach (string n in new[] { "MusicVolumeTestSound", "EffectsVolumeTestSound", "buttonSound", "switchSound", "tutorialStepSound",
                "winWindowSound", "failWindowSound", "endGameInformationSound", "ticketSound", "starSound" })
                Set(s, n, Audio(Obj(n, g.T()), n));
            // Only the exact string "menu" selects SceneType.Menu. Any other value selects Game,
            // including "Menu" with a capital letter.
            Add<AudioManager>(Obj("AudioManager"), "ThisIs", music == "menu" ? AudioManager.SceneType.Menu : AudioManager.SceneType.Game);
            return s;
        }

        /// <summary>The offers (a persistent root): two popups, the no-connection panel and the loading overlay.</summary>
        static void Offers()
        {
            Add<GCCInit>(Obj("GCCInit"));
            var root = Obj("Offers");
            var offers = root.AddComponent<OffersController>();
            // The no-connection panel is built once. It is shared by the controller, both popups
            // and the restore overlay below.
            var noNet = Ui("NoConnectPanel", root.T(), false).AddComponent<NoConnectPanel>();
            Label("NoConnectPanelText", noNet.transform, "No internet connection");
            Set(noNet, "CloseButton", Button("NoConnectClose", noNet.transform, null));
            var loading = Ui("RestoreLoading", root.T(), false);
            Add<RestoreLoading>(loading, "NoNetPanel", noNet);
            Ui("LoadingCircle", loading.T()).AddComponent<LoadingCircleAnim>();
            Label("RestoreLoadingText", loading.T(), "Please wait");
            // Builds one popup under root and reuses the shared loading overlay and no-connection
            // panel captured from above. Every child name is prefixed with the popup's name, so
            // "Offer" gives "OfferCross" and "OfferBuy", while "StartOffer" gives
            // "StartOfferCross", and the two popups never share object names.
            Offer Popup(string name)
            {
                var g = Ui(name, root.T(), false);
                var cross = Button(name + "Cross", g.T(), null);
                // The cross button is given four corner RectTransforms.
                Add<OfferCross>(g, "Cross", cross.gameObject, "CrossTransforms",
                    new[] { Ui("TopLeft", g.T()).GetComponent<RectTransform>(), Ui("TopRight", g.T()).GetComponent<RectTransform>(),
                            Ui("BottomLeft", g.T()).GetComponent<RectTransform>(), Ui("BottomRight", g.T()).GetComponent<RectTransform>() });
                var buy = Button(name + "Buy", g.T(), null);
                var price = Label(name + "PriceLabel", g.T());
                // Both popups use the same price key, "OfferPrice".
                Add<OfferPrice>(price.gameObject, "Key", "OfferPrice");
                return Add<Offer>(g, "PriceText", Label(name + "Price", g.T()), "Cross", cross, "BuyItemButton", buy,
                    "BuyButtonText", Label(name + "BuyText", buy.transform, "Buy"), "RestoreButton", Button(name + "Restore", g.T(), null),
                    "RestoreLoading", loading, "NoNetPanel", noNet);
            }
            // The controller and both popups refer to the same noNet and loading objects, so
            // showing one of them from anywhere shows the single shared copy.
            Set(offers, "noInternetPanel", noNet);
            Set(offers, "offer", Popup("Offer"));
            Set(offers, "startOffer", Popup("StartOffer"));
            Set(offers, "RestoreLoading", loading);
            // Three ids are "full_pack" (the start offer, the offer and the cross's pro option).
            // Two are "no_ads" (the cross's no-ads option and the no-ads button).
            offers.StartOfferInappId = "full_pack";
            offers.OfferInappId = "full_pack";
            offers.CrossNoAdsId = "no_ads";
            offers.CrossGetProId = "full_pack";
            offers.NoAdsButtonInappId = "no_ads";
        }

        public static void Menu()
        {
            // The offers root is built first, before the menu's own objects.
            Offers();
            Obj("OSXHandler").AddComponent<OSXHandler>();
            Obj("EventSystem").AddComponent<EventSystem>();
            var camera = Obj("MenuCamera");
            // The MainCamera tag is what Unity's Camera.main looks up.
            camera.tag = "MainCamera";
            var menuCamera = camera.AddComponent<Camera>();
            var light = Obj("DirectionalLight").AddComponent<Light>();
            light.type = LightType.Directional;
            Set(light, "m_Shadows", LightShadows.Soft);
            var sound = Sound("menu");
            var nmenu = Obj("NMenu").AddComponent<NMenu>();
            nmenu.HasSelectLevelMenu = true;

            // The depot: a model of each train with its inside camera.
            var depot = Obj("Depot");
            // models and movers are index-aligned with Trains: entry i belongs to Trains[i].
            var models = new GameObject[Trains.Length];
            var movers = new MoveTrain[Trains.Length];
            for (int i = 0; i < Trains.Length; i++)
            {
                models[i] = Obj("TrainModel" + i, depot.T(), false);
                // Each model has its own child camera. The model's MoveTrain holds that camera as
                // carriageCam.
                var cam = Obj("CarriageCamera" + i, models[i].T(), false);
                cam.AddComponent<Camera>();
                cam.AddComponent<FPSController>();
                movers[i] = Add<MoveTrain>(models[i], "carriageCam", cam);
            }
            var depotSelect = Add<NewDepoSelectTrain>(depot, "trains", models);

            var canvas = Ui("Canvas");
            canvas.AddComponent<Canvas>();
            var c = canvas.T();
            var background = Image("Background", c);
            Add<RandomBackgroundScript>(background.gameObject, "backGroundsInCanvas", new[] { background },
                "backGroundsSpritesPrefabs", new[] { new Sprite { name = "depot" }, new Sprite { name = "platform" } });

            // The controllers are created before any panel so the buttons below can bind their
            // methods. Their references are filled in further down.
            var menu = Obj("MenuController").AddComponent<MenuController>();
            var shop = Obj("ShopController").AddComponent<ShopController>();
            var selection = Obj("SelectionTrain").AddComponent<SelectionTrain>();
            var info = Obj("InfoTrain").AddComponent<InfoTrain>();
            var selectionUi = Obj("SelectionTrainUI").AddComponent<SelectionTrainUI>();
            var reward = Obj("RewardController").AddComponent<RewardController>();

            // MenuController's main panel; the menu opens on train selection and no path leads here.
            var main = Ui("MainMenuPanel", c, false);
            Button("TrainsButton", main.T(), menu.ShowSelectTrainButton_Click);
            Button("SettingsButton", main.T(), menu.ShowSettingsButton_Click);

            // The template menu's buttons (NMenu), on their own layer over the menu.
            var template = Ui("TemplateMenu", c).T();
            // Only the play button goes through Icon, with the extra "play" argument.
            Icon("PlayButton", template, nmenu.OnPlayButton_Click, "play");
            Button("StatisticButton", template, nmenu.OnStatisticButton_Click);
            Button("BackButton", template, nmenu.OnBackButton_Click);
            Button("ExitButton", template, nmenu.OnExitButton_Click);
            // The "enabled" button is the one shown while sound is on: a tap turns it off.
            Button("SoundOffButton", template, nmenu.OnSoundEnabledButton_Click);
            Button("SoundOnButton", template, nmenu.OnSoundDisabledButton_Click);
            // The music pair follows the same rule as the sound pair: MusicOffButton calls the
            // "enabled" handler.
            Button("MusicOffButton", template, nmenu.OnMusicEnabledButton_Click);
            Button("MusicOnButton", template, nmenu.OnMusicDisabledButton_Click);
            Button("TemplateSettingsButton", template, nmenu.OnSettingsButton_Click);

            // Train selection.
            var select = Ui("SelectTrainPanel", c);
            var s = select.T();
            // InfoTrain gets the same Trains array, so its indexes match the depot's.
            info.allTrainInfo = Trains;
            info.TrainName = Label("TrainName", s);
            info.Power = Label("Power", s);
            info.TopSpeed = Label("TopSpeed", s);
            info.AmountPassanger = Label("Passengers", s);
            // The turntable is a child of the depot. Its LocalRotateTween is given a step of (0,
            // 200, 0).
            info.locRotate = Add<LocalRotateTween>(Obj("TrainTurntable", depot.T()), "rotateVecLocNext", new Vector3(0, 200, 0));
            selection.newDepoSelectTrainScript = depotSelect;
            // The menu camera built above is the one SelectionTrain holds as stupidCamera.
            selection.stupidCamera = menuCamera;
            selection.selectPanel = select;
            selection.AllMoveTrain = movers;
            selection._infoTrain = info;
            selection._selectionTrainUI = selectionUi;
            selection.leftBtn = Button("PrevTrainButton", s, selection.PrevTrain);
            selection.rightBtn = Button("NextTrainButton", s, selection.NextTrain);
            Label("InsideText", Button("InsideButton", s, selection.EpicBitchCameraSwitch).transform, "Look inside");
            // The inside and outside buttons both call EpicBitchCameraSwitch. The outside one sits
            // on the canvas rather than the select panel, so hiding the select panel does not hide
            // it. Its Image is stored as camBttnColor.
            var outside = Button("OutsideButton", c, selection.EpicBitchCameraSwitch, false);
            Label("OutsideText", outside.transform, "Back outside");
            selection.camBttnColor = outside.GetComponent<Image>();
            var circles = new ItemCircle[Trains.Length];
            for (int i = 0; i < Trains.Length; i++)
            {
                // The copy is needed because all the lambdas would otherwise share the one loop
                // variable and read its final value. With three trains, every circle would call
                // SelectCircle(3).
                int id = i;
                var circle = Button("Circle" + i, s, () => selection.SelectCircle(id)).gameObject;
                // Each circle has three child images (selected, selected-locked and locked) handed
                // to its ItemCircle.
                circles[i] = Add<ItemCircle>(circle, "SelectTrain", Image("Selected" + i, circle.T(), false).gameObject,
                    "SelectLockTrain", Image("SelectedLocked" + i, circle.T(), false).gameObject,
                    "NoSelectLockTrain", Image("Locked" + i, circle.T(), false).gameObject);
            }
            selectionUi._selectionTrain = selection;
            selectionUi._infoTrain = info;
            selectionUi.allItemCircle = circles;
            // The play button's target scene name is "Game".
            selectionUi.nextLevelLoad = "Game";
            selectionUi.PlayBtn = Button("PlayTrainButton", s, () => selectionUi.ActivatePlay(false)).gameObject;
            Label("PlayText", selectionUi.PlayBtn.T(), "Play");
            // The silver purchase, the in-app purchase and the no-internet buy button are separate
            // buttons on the select panel.
            var buy = Button("BuyButton", s, shop.BuyTrainSilver, false);
            selectionUi.BuyBtn = buy.gameObject;
            selectionUi.SilvetPriceTextBtn = Label("SilverPrice", buy.transform);
            var buyInapp = Button("BuyInappButton", s, shop.Buy, false);
            selectionUi.BuyInappBtn = buyInapp.gameObject;
            selectionUi.BuyInappPrice = Label("InappPrice", buyInapp.transform);
            selectionUi.NoInternetBuyButton = Button("NoInternetBuyButton", s, shop.ShowInternetWarning, false).gameObject;
            Label("NoInternetBuyText", selectionUi.NoInternetBuyButton.T(), "Buy");
            var settingsButton = Button("SelectSettingsButton", s, menu.ShowSettingsButton_Click);
            // These three buttons are the ones SelectionTrainUI holds as SelectedPanelButton.
            selectionUi.SelectedPanelButton = new[] { selection.leftBtn, selection.rightBtn, settingsButton };

            // Shop buttons.
            shop._selectionTrain = selection;
            shop._infoTrain = info;
            shop._selectionTrainUI = selectionUi;
            shop.PromoBtn = Button("FullPackButton", s, shop.BuyFullPack).gameObject;
            // OffersController.Instance is read only when the button is clicked, not while the
            // menu is being built.
            shop.RemoveAdsBtn = Button("RemoveAdsButton", s, () => OffersController.Instance.NoAdsButtonClick(), false).gameObject;
            Button("PolicyButton", s, shop.Policy);
            Button("FreeOrPaidButton", s, shop.ShowFreeOrPaidPanel);
            // A second no-connection panel that belongs to the shop. It is separate from the
            // offers' noNet panel.
            shop.NoConnect = Ui("NoConnect", c, false);
            Label("NoConnectText", shop.NoConnect.T(), "No internet connection");
            Button("NoConnectOk", shop.NoConnect.T(), shop.SetInactiveWarning);
            shop.loadingImage = Image("LoadingImage", c, false).gameObject;
            Label("LoadingImageText", shop.loadingImage.T(), "Restoring purchases");

            // Coins and the rewarded video.
            var coins = Label("Coins", c);
            coins.gameObject.AddComponent<scoreLable>();
            // RewardController holds this component as kostil. It has its own label next to the
            // coins label.
            var zeros = Add<kostiliwe>(Obj("CoinsZeros", c), "text", Label("CoinsZerosText", c));
            reward.kostil = zeros;
            // The enabled and disabled reward buttons are separate objects on the select panel.
            reward.EnabledRewardButton = Button("RewardButton", s, reward.rewardShowBtnClick, false).gameObject;
            Label("RewardButtonText", reward.EnabledRewardButton.T(), "Watch a video");
            reward.DisabledRewardButton = Image("RewardButtonDisabled", s).gameObject;
            reward.rewardPanel = Ui("RewardPanel", c, false);
            reward.rewText = Label("RewardText", reward.rewardPanel.T());
            reward.rewss = Label("RewardTitle", reward.rewardPanel.T(), "Free coins");
            Button("GetRewardButton", reward.rewardPanel.T(), reward.GetReward);
            Button("CloseRewardButton", reward.rewardPanel.T(), reward.ClosePanels);

            // Settings and the game services panel.
            var root = Ui("RootSettings", c, false);
            var r = root.T();
            menu.MainMenuPanel = main;
            menu.SelectTrainPanel = select;
            menu.RootSettings = root;
            // The tab labels use white for the open tab and gray for the closed one.
            menu.activeColorTextPanel = Color.white;
            menu.disactiveColorTextPanel = Color.gray;
            // Each tab button's label is what MenuController stores, not the button itself.
            menu.SettingPanelText = Label("SettingsTab", Button("SettingsTabButton", r, menu.ShowSettingButton_Click).transform, "Settings");
            menu.gameServicePanelText = Label("ServicesTab", Button("ServicesTabButton", r, menu.ShowGameServiceButton_Click).transform, "Records");
            menu.backwardButton = Button("BackwardButton", c, menu.BackwardButton_Click, false).GetComponent<Image>();
            // The play button's Image is shared with SelectionTrainUI's PlayBtn, not a copy.
            menu.playButton = selectionUi.PlayBtn.GetComponent<Image>();
            menu.GameServicePanel = Ui("GameServicePanel", r, false);
            Label("PassScoreTitle", menu.GameServicePanel.T(), "Stations passed");
            menu._passScore = Label("PassScore", menu.GameServicePanel.T());
            var settings = Ui("SettingsPanel", r, false);
            menu.SettingsPanel = settings;
            var t = settings.T();

            // Both volume sliders run from 0 to 1 and start at 0.5. Their listeners ignore the
            // value they receive and call OnValueChange with no argument.
            var music = Slider("MusicVolume", t, 0, 1, 0.5f);
            var musicBar = music.gameObject.AddComponent<MyMusicVolumeBar>();
            music.onValueChanged.AddListener(_ => musicBar.OnValueChange());
            Button("MusicButton", t, musicBar.OnMusicButton_Click);
            var effects = Slider("SoundVolume", t, 0, 1, 0.5f);
            var effectsBar = effects.gameObject.AddComponent<MySoundVolumeBar>();
            effects.onValueChanged.AddListener(_ => effectsBar.OnValueChange());
            Button("SoundButton", t, effectsBar.OnSoundButton_Click);

            var tumbler = Obj("SpeedUnits", t).AddComponent<TumblerController>();
            // With wholeNumbers the slider can only be 0 or 1, starting at 0. It is paired with
            // the mph and km/h labels, and Slide runs on every change.
            tumbler._slider = Slider("SpeedUnitsSlider", t, 0, 1, 0);
            tumbler._slider.wholeNumbers = true;
            tumbler._slider.onValueChanged.AddListener(_ => tumbler.Slide());
            tumbler._MPH = Label("MPH", t, "mph");
            tumbler._KPH = Label("KPH", t, "km/h");
            // TumblerController holds InfoTrain and SelectionTrain.
            tumbler.infoTr = info;
            tumbler.selectTr = selection;
            Button("SpeedUnitsButton", t, tumbler.Click);

            var density = Obj("Density", t).AddComponent<Passengers_Density>();
            density.nowDensityText = Label("DensityText", t);
            Button("NextDensity", t, density.NextDensity);
            Button("PrevDensity", t, density.PreviosDensity);
            var quality = Obj("Quality", t).AddComponent<Quality>();
            quality.nowQualityText = Label("QualityText", t);
            Button("NextQuality", t, quality.NextQuality);
            Button("PrevQuality", t, quality.PreviosQuality);
            var shadows = Add<ShadowsCostyl>(Obj("Shadows", t), "dirLight", light);
            var toggle = Ui("ShadowsToggle", t).AddComponent<Toggle>();
            // SetIsOnWithoutNotify shows the toggle as on, matching the soft shadows set on the
            // light above, without firing listeners. SwitchShadows is attached only afterwards, so
            // this setup never calls it.
            toggle.SetIsOnWithoutNotify(true);
            toggle.onValueChanged.AddListener(shadows.SwitchShadows);
            Button("RestoreButton", t, shop.RestoreButton);
            Button("NoAdsButton", t, () => OffersController.Instance.NoAdsButtonClick());
            // The reset runs in order: speed units first, then density, then quality.
            Button("DefaultButton", t, () => { tumbler.SetDefault(); density.SetDefaultDensity(); quality.SedDefaultQuality(); });

            var bar = Ui("TopBar", c).GetComponent<RectTransform>();
            // IphoneX, with menu set to true, gets three RectTransforms: the top bar, the coins
            // label and the select panel.
            Add<IphoneX>(Obj("IphoneX", c), "menu", true, "iphoneX", new[] { bar, coins.rectTransform, select.GetComponent<RectTransform>() });
            // LocUI gets three empty arrays, so it has no sprites or images to swap.
            Add<LocUI>(Obj("LocUI", c), "EnInterface", new Sprite[0], "TargetInterface", new Sprite[0], "ItemLocalize", new Image[0]);
            // The reward icon sits on the select panel with a delayAnim of 2.
            Add<IconRotate>(Image("RewardIcon", s).gameObject, "delayAnim", 2f);
        }
    }
}
