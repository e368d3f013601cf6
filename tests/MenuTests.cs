// Scene "menu": one test a job, played through the host, then the rules and
// error paths those jobs rest on.
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>The output cut after each `scene`: part k holds what the commands since the last
        /// look printed (logs, `prefs`), then scene k's texts; what follows the last look is the last part.</summary>
        static string[] Looks(string output)
        {
            // Collects finished parts. A part closes on the first unindented line after a scene
            // header, and that line opens the next part, so a trailing `prefs` report lands in the
            // part after the scene it follows.
            var parts = new List<string>();
            var part = new StringBuilder();
            // True from a `scene ` header until its indented text lines run out.
            bool inScene = false;
            foreach (string line in output.Split('\n'))
            {
                // Closing runs before the `scene ` check below. A header that follows another
                // scene's text therefore first closes that scene, then starts its own.
                if (inScene && !line.StartsWith("  "))
                {
                    parts.Add(part.ToString());
                    part.Clear();
                    inScene = false;
                }
                // The header line itself goes into the part it opens, so each part from a look
                // reads "what was printed, then the scene".
                inScene |= line.StartsWith("scene ");
                part.Append(line).Append('\n');
            }
            // Whatever follows the last look becomes one more part. Output ending in '\n' splits
            // into a final empty line, so a run that ends on `scene` still gets one last, nearly
            // empty part; `p.Length` is the number of looks plus one.
            parts.Add(part.ToString());
            return parts.ToArray();
        }

        /// <summary>A prefs file as the engine writes it: "key\ttype\tvalue" a line (i int, f float).</summary>
        static void Prefs(Play play, params string[] lines) => File.WriteAllLines(play.Prefs, lines.Select(l => l.Replace(' ', '\t')));

        /// <summary>Plays one start of the game; a job's run throws no exception.</summary>
        static string[] Run(Play play, params string[] commands)
        {
            // The command list goes to the game in order; the whole output comes back as one
            // string before it is cut into looks.
            string output = play.Run(commands);
            // This is stricter than a check for "Exception:": any line mentioning the word fails
            // the job, logs included.
            Assert.DoesNotContain("Exception", output);
            return Looks(output);
        }

        /// <summary>
        /// Each call gets its own `Play`, disposed when the run returns, so every use starts from
        /// prefs that were never written here.
        /// </summary>
        static string[] RunFresh(params string[] commands)
        {
            using (var play = new Play()) return Run(play, commands);
        }

        [Fact]
        public void StartBringsBackTheSavedCoinsTrainAndSettings()
        {
            // The same `play` serves two starts, so the second `Run` sees the prefs the first one
            // saved.
            using (var play = new Play())
            {
                // Spaces become tabs, e.g. "Coins i 750" is written as "Coins\ti\t750"; keys and
                // values here therefore hold no spaces.
                Prefs(play, "Coins i 750", "Express i 1", "currentTrain i 1", "metric i 0", "MusicVolume f 0.25",
                    "Density i 2", "Quality i 4", "SessionCounter i 4");
                // Three looks: p[0] is the menu at start, p[1] the settings panel, p[2] the
                // trailing part with the `prefs` report after NextDensity.
                string[] p = Run(play, "scene", "tap SelectSettingsButton", "scene", "tap NextDensity", "prefs");
                // The expected dB values match 20·log10 of the saved volume: 0.25 gives −12.04,
                // shown as −12.0.
                Assert.Contains("Mixer Master: MusicVolume -12.0 dB", p[0]);
                Assert.Contains("  Coins: 750\n", p[0]);
                Assert.Contains("  TrainName: Express\n", p[0]);
                // Express's 100 km/h in miles (metric 0) shows as 62, i.e. 100 / 1.609 ≈ 62.1
                // rounded down to the whole number.
                Assert.Contains("  TopSpeed: 62 Mil/h\n", p[0]);
                Assert.Contains("  PlayText: Play\n", p[0]);
                Assert.Contains("  DensityText: High\n", p[1]);
                Assert.Contains("  QualityText: Beautiful\n", p[1]);
                // The saved 4 comes back as 5, so starting the game counts one session.
                Assert.Contains("SessionCounter = 5\n", p[2]);
                // Density was 2 (High); one NextDensity wraps it to 0 rather than stopping at the
                // top.
                Assert.Contains("Density = 0\n", p[2]);

                // `prefs` comes before `scene` here, so the report and the screen share p[0].
                p = Run(play, "tap SelectSettingsButton", "prefs", "scene");
                // A second start adds one more session, 5 to 6, and the wrapped density stays Low.
                Assert.Contains("SessionCounter = 6\n", p[0]);
                Assert.Contains("currentTrain = 1\n", p[0]);
                Assert.Contains("  DensityText: Low\n", p[0]);
            }
        }

        [Fact]
        public void SettingsAndServicesPanelsAndBack()
        {
            using (var play = new Play())
            {
                // passScore is only read here; the services tab shows the saved 7.
                Prefs(play, "passScore i 7");
                // p[0] settings, p[1] services, p[2] settings again, p[3] the menu after Back.
                // Each panel's text is checked present and the other panel's absent.
                string[] p = Run(play, "tap SelectSettingsButton", "scene", "tap ServicesTabButton", "scene",
                    "tap SettingsTabButton", "scene", "tap BackwardButton", "scene");
                Assert.Contains("  DensityText: Low\n", p[0]);
                Assert.DoesNotContain("TrainName", p[0]);
                Assert.Contains("  PassScore: 7\n", p[1]);
                Assert.DoesNotContain("DensityText", p[1]);
                Assert.Contains("  DensityText: Low\n", p[2]);
                Assert.DoesNotContain("PassScore", p[2]);
                Assert.Contains("  TrainName: Classic\n", p[3]);
                Assert.DoesNotContain("DensityText", p[3]);
            }
        }

        [Fact]
        public void MusicVolumeAndOnOffSetTheMixerAndAreSaved()
        {
            using (var play = new Play())
            {
                // p[0] at volume 0.5; p[1] after the first MusicButton tap (off); p[2] after the
                // second (on again).
                string[] p = Run(play, "tap SelectSettingsButton", "slide MusicVolume 0.5", "scene", "tap MusicButton", "prefs", "scene",
                    "tap MusicButton", "prefs", "scene");
                // 20·log10(0.5) ≈ −6.02, shown as −6.0.
                Assert.Contains("Mixer Master: MusicVolume -6.0 dB", p[0]);
                // Off is shown as −80 dB on the mixer, while the slider's 0.5 is kept and restored
                // when turned back on.
                Assert.Contains("Mixer Master: MusicVolume -80.0 dB", p[1]);
                Assert.Contains("MusicEnabled = 0\n", p[1]);
                Assert.Contains("Mixer Master: MusicVolume -6.0 dB", p[2]);
                Assert.Contains("MusicEnabled = 1\n", p[2]);
                Assert.Contains("MusicVolume = 0.5\n", p[2]);

                // A new start with the saved prefs brings the same mixer level back without any
                // command.
                Assert.Contains("Mixer Master: MusicVolume -6.0 dB", Run(play)[0]);
            }
        }

        [Fact]
        public void SoundVolumeAndOnOffSetTheMixerAndAreSaved()
        {
            using (var play = new Play())
            {
                // Same three steps as the music test, on the effects channel.
                string[] p = Run(play, "tap SelectSettingsButton", "slide SoundVolume 0.1", "scene", "tap SoundButton", "prefs", "scene",
                    "tap SoundButton", "prefs", "scene");
                // 20·log10(0.1) = −20.
                Assert.Contains("Mixer Master: EffectsVolume -20.0 dB", p[0]);
                Assert.Contains("Mixer Master: EffectsVolume -80.0 dB", p[1]);
                Assert.Contains("SoundEnabled = 0\n", p[1]);
                Assert.Contains("Mixer Master: EffectsVolume -20.0 dB", p[2]);
                Assert.Contains("SoundEnabled = 1\n", p[2]);
                Assert.Contains("SoundVolume = 0.1\n", p[2]);

                Assert.Contains("Mixer Master: EffectsVolume -20.0 dB", Run(play)[0]);
            }
        }

        /// <summary>
        /// Checks the km/h and Mil/h card text and the saved `metric` flag across the button, the
        /// slider and a second start.
        /// </summary>
        [Fact]
        public void SpeedUnitsChangeTheTrainCardAndAreSaved()
        {
            using (var play = new Play())
            {
                // p[0] fresh start; p[1] after the units button; p[2] after the slider at 1. The
                // run then ends on one more button tap with no Back, which the next start reads.
                string[] p = Run(play, "prefs", "scene", "tap SelectSettingsButton", "tap SpeedUnitsButton", "tap BackwardButton", "prefs", "scene",
                    "tap SelectSettingsButton", "slide SpeedUnitsSlider 1", "tap BackwardButton", "prefs", "scene",
                    "tap SelectSettingsButton", "tap SpeedUnitsButton");
                // A first start shows km/h, as the settings do.
                Assert.Contains("metric = 1\n", p[0]);
                // With `metric` = 1 on a first start, Classic's card reads km/h.
                Assert.Contains("  TopSpeed: 80 km/h\n", p[0]);
                // The button flips units to miles: 80 km/h shows as 50 Mil/h (80 / 1.609 ≈ 49.7).
                Assert.Contains("metric = 0\n", p[1]);
                Assert.Contains("  TopSpeed: 50 Mil/h\n", p[1]);
                // The slider at 1 picks km/h again.
                Assert.Contains("metric = 1\n", p[2]);
                Assert.Contains("  TopSpeed: 80 km/h\n", p[2]);

                // The last tap of the previous run was never followed by Back, yet the new start
                // shows miles, so the tap alone saves the units.
                Assert.Contains("  TopSpeed: 50 Mil/h\n", Run(play, "scene")[0]);
            }
        }

        [Fact]
        public void PassengerDensitySteps()
        {
            // Density has three steps, 0 Low to 2 High. From 1, two PrevDensity steps go to 0 and
            // then wrap to 2.
            string[] p = RunFresh("tap SelectSettingsButton", "scene", "tap NextDensity", "prefs", "scene",
                "tap PrevDensity", "tap PrevDensity", "prefs", "scene");
            Assert.Contains("  DensityText: Low\n", p[0]);
            Assert.Contains("Density = 1\n", p[1]);
            Assert.Contains("  DensityText: Medium\n", p[1]);
            Assert.Contains("Density = 2\n", p[2]);
            Assert.Contains("  DensityText: High\n", p[2]);
        }

        [Fact]
        public void QualitySteps()
        {
            // Quality runs 0 Fastest to 5 Fantastic: three NextQuality steps from 0 give 3 (Good);
            // four PrevQuality steps from 3 go 2, 1, 0 and wrap to 5.
            string[] p = RunFresh("tap SelectSettingsButton", "scene", "tap NextQuality", "tap NextQuality", "tap NextQuality", "prefs", "scene",
                "tap PrevQuality", "tap PrevQuality", "tap PrevQuality", "tap PrevQuality", "prefs", "scene");
            Assert.Contains("  QualityText: Fastest\n", p[0]);
            Assert.Contains("Quality = 3\n", p[1]);
            Assert.Contains("  QualityText: Good\n", p[1]);
            Assert.Contains("Quality = 5\n", p[2]);
            Assert.Contains("  QualityText: Fantastic\n", p[2]);
        }

        [Fact]
        public void ShadowsToggleSwitchesTheLight()
        {
            // A fresh start has Soft shadows; one toggle turns them off, a second turns them back
            // on.
            string[] p = RunFresh("tap SelectSettingsButton", "tap ShadowsToggle", "scene", "tap ShadowsToggle", "scene");
            Assert.Contains("Light DirectionalLight: shadows None", p[0]);
            Assert.DoesNotContain("shadows Soft", p[0]);
            Assert.Contains("Light DirectionalLight: shadows Soft", p[1]);
        }

        [Fact]
        public void BrowseTrainsShowsEachCardAndItsButtons()
        {
            using (var play = new Play())
            {
                // The wait 0.5 between the two NextTrainButton taps is needed because the arrows
                // lock each other for half a second. Without it the second tap would be ignored
                // and p[2] would still show Express.
                string[] p = Run(play, "scene", "tap NextTrainButton", "scene", "wait 0.5", "tap NextTrainButton", "prefs", "scene",
                    "tap Circle0", "scene");
                // Each card lists name, power, top speed and passengers in this exact order, since
                // the whole block is matched as one string.
                Assert.Contains("  TrainName: Classic\n  Power: 1200 kW\n  TopSpeed: 80 km/h\n  Passengers: 300\n", p[0]);
                Assert.Contains("  PlayText: Play\n", p[0]);
                Assert.Contains("  TrainName: Express\n  Power: 1800 kW\n  TopSpeed: 100 km/h\n  Passengers: 330\n", p[1]);
                // An unowned train bought with coins shows its price in place of Play.
                Assert.Contains("  SilverPrice: 500\n", p[1]);
                Assert.DoesNotContain("PlayText", p[1]);
                Assert.Contains("  TrainName: Premium\n  Power: 2400 kW\n  TopSpeed: 120 km/h\n  Passengers: 360\n", p[2]);
                // Premium has a store button and no coin price.
                Assert.Contains("  InappPrice: Buy\n", p[2]);
                Assert.DoesNotContain("SilverPrice", p[2]);
                // A train that is not owned is not saved as the choice.
                Assert.Contains("currentTrain = 0\n", p[2]);
                // Circle0 jumps straight back to the first train, and the owned Classic shows Play
                // again.
                Assert.Contains("  TrainName: Classic\n", p[3]);
                Assert.Contains("  PlayText: Play\n", p[3]);
            }
        }

        [Fact]
        public void LookInsideSwitchesToTheTrainsCameraADragTurnsItAndBack()
        {
            // The single look before OutsideButton holds the inside camera; the one after holds
            // the menu camera.
            string[] p = RunFresh("tap InsideButton", "drag 100 50", "scene", "tap OutsideButton", "scene");
            // The expected angles are a fifth of the 100 and 50 drag.
            Assert.Contains("  camera CarriageCamera0: yaw 20, pitch 10,", p[0]);
            Assert.Contains("  camera MenuCamera:", p[1]);
            Assert.Contains("  OutsideText: Back outside\n", p[0]);
            Assert.DoesNotContain("TrainName", p[0]);
            Assert.Contains("  TrainName: Classic\n", p[1]);
            Assert.DoesNotContain("OutsideText", p[1]);
        }

        [Fact]
        public void BuyATrainWithCoins()
        {
            using (var play = new Play())
            {
                // 600 coins cover Express's 500-coin price with 100 left over.
                Prefs(play, "Coins i 600");
                string[] p = Run(play, "tap Circle1", "tap BuyButton", "prefs", "scene");
                Assert.Contains("Analytics: BuySilverTrain", p[0]);
                Assert.Contains("Express = 1\n", p[0]);
                Assert.Contains("currentTrain = 1\n", p[0]);
                Assert.Contains("  Coins: 100\n", p[0]);
                Assert.Contains("  TrainName: Express\n", p[0]);
                Assert.Contains("  PlayText: Play\n", p[0]);

                // A second start shows the bought train still chosen and owned, and the coins
                // still spent.
                string second = Run(play, "scene")[0];
                Assert.Contains("  TrainName: Express\n", second);
                Assert.Contains("  PlayText: Play\n", second);
                Assert.Contains("  Coins: 100\n", second);
            }
        }

        [Fact]
        public void BuyingForMoneyIsRefusedByTheStoreAndUnlocksNothing()
        {
            using (var play = new Play())
            {
                // p[0] after two buy buttons for the premium pack; p[1] after the banner's cross
                // at 10 s; p[2] with the start offer open after another 20 s; p[3] with the
                // settings' no-ads button.
                string[] p = Run(play, "tap Circle2", "tap BuyInappButton", "tap FullPackButton", "scene", "wait 10", "tap BannerCross", "scene",
                    "wait 20", "tap FreeOrPaidButton", "tap StartOfferBuy", "scene", "tap StartOfferCross",
                    "tap SelectSettingsButton", "tap NoAdsButton", "prefs", "scene");
                // Split length minus one counts occurrences: both BuyInappButton and
                // FullPackButton reach the store, and both are refused.
                Assert.Equal(2, p[0].Split("Store: purchase of full_pack failed (unpaid)").Length - 1);
                Assert.Contains("  InappPrice: Buy\n", p[0]);
                Assert.Contains("Ad: banner cross clicked", p[1]);
                // Each store attempt is logged with its source and bundle first, then a cancel
                // with the same source once the store refuses.
                Assert.Contains("Analytics: IAP.buy {source=cross, bundle=com.example.traingame.no_ads}", p[1]);
                Assert.Contains("Store: purchase of no_ads failed (unpaid)", p[1]);
                Assert.Contains("Analytics: IAP.buy.cancel {source=cross", p[1]);
                Assert.Contains("Analytics: IAP.buy {source=offer, bundle=com.example.traingame.full_pack}", p[2]);
                Assert.Contains("Analytics: IAP.buy.cancel {source=offer", p[2]);
                Assert.Contains("  StartOfferPrice: $4.99\n", p[2]);
                Assert.Contains("Analytics: IAP.buy {source=getpro, bundle=com.example.traingame.no_ads}", p[3]);
                Assert.Contains("Analytics: IAP.buy.cancel {source=getpro", p[3]);
                Assert.DoesNotContain("Premium", p[3]);
                string all = string.Join("", p);
                Assert.DoesNotContain("succsess", all);
                Assert.DoesNotContain("ads disabled", all);

                // After a new start the premium train is still not owned.
                Assert.Contains("  InappPrice: Buy\n", Run(play, "tap Circle2", "scene")[0]);
            }
        }

        [Fact]
        public void RestoreFindsNothing()
        {
            // p[0] the menu at start; p[1] the start offer after 30 s and its restore button; p[2]
            // right after the settings' RestoreButton; p[3] three seconds later.
            string[] p = RunFresh("scene", "wait 30", "tap FreeOrPaidButton", "tap StartOfferRestore", "scene", "tap StartOfferCross",
                "tap SelectSettingsButton", "tap RestoreButton", "scene", "wait 3", "scene");
            // The automatic restore at the start.
            Assert.Contains("Store: restore found no purchases", p[0]);
            // The offer's restore also finds nothing, and the offer stays open with its price.
            Assert.Contains("Store: restore found no purchases", p[1]);
            Assert.Contains("  StartOfferPrice: $4.99\n", p[1]);
            Assert.Contains("Store: restore found no purchases", p[2]);
            // A restore keeps a loading text up while it runs; three seconds later it is gone.
            Assert.Contains("  LoadingImageText: Restoring purchases\n", p[2]);
            Assert.DoesNotContain("LoadingImageText", p[3]);
            Assert.DoesNotContain("succsess", string.Join("", p));
        }

        [Fact]
        public void OffersInterstitialsAndBannerFollowTheConfig()
        {
            // The waits add up: 9.9 s has no banner and 10.1 s has one. At 29.8 s the
            // FreeOrPaidButton brings no offer, and at 30.1 s it brings the start offer. After
            // closing it and waiting 60 s the button brings an interstitial; another 60 s later it
            // brings the regular offer.
            string[] p = RunFresh("wait 9.9", "scene", "wait 0.2", "scene", "wait 19.7", "tap FreeOrPaidButton", "scene",
                "wait 0.3", "tap FreeOrPaidButton", "scene", "tap StartOfferCross", "wait 60", "tap FreeOrPaidButton", "wait 0.1",
                "scene", "wait 60", "tap FreeOrPaidButton", "scene");
            Assert.DoesNotContain("banner shown", p[0]);
            Assert.Contains("Ad: banner shown", p[1]);
            Assert.DoesNotContain("offerShow", p[2]);
            Assert.DoesNotContain("interstitial", p[2]);
            // Opening the offer hides the banner.
            Assert.Contains("Ad: banner hidden", p[3]);
            Assert.Contains("Analytics: offerShow {source=offer, session=1, countInSession=0}", p[3]);
            Assert.Contains("  StartOfferPriceLabel: Only $4.99\n  StartOfferPrice: $4.99\n", p[3]);
            Assert.Contains("Analytics: offer.close {source=offer, type=topright}", p[4]);
            // The interstitial closes right after it shows, and no offer opens with it.
            Assert.Contains("Ad: interstitial shown\nAd: interstitial closed\n", p[4]);
            Assert.DoesNotContain("OfferPrice", p[4]);
            // The second offer is the regular one, with the same price under its own labels.
            Assert.Contains("  OfferPriceLabel: Only $4.99\n  OfferPrice: $4.99\n", p[5]);
            Assert.DoesNotContain("StartOffer", p[5]);
        }

        [Fact]
        public void RewardedVideoPaysCoinsWithAGrowingBonus()
        {
            using (var play = new Play())
            {
                // p[0] first video; p[1] after collecting; p[2] the second video right away; p[3]
                // half a second later; p[4] after the close button with the saved prefs.
                string[] p = Run(play, "tap RewardButton", "wait 0.1", "scene", "tap GetRewardButton", "scene", "wait 5",
                    "tap RewardButton", "wait 0.1", "scene", "wait 0.5", "scene", "tap CloseRewardButton", "prefs", "scene");
                Assert.Contains("Ad: rewarded video shown", p[0]);
                // The first reward is 100 with no bonus.
                Assert.Contains("  RewardText: Your reward: 100 1X\n", p[0]);
                Assert.Contains("  Coins: 100\n", p[1]);
                Assert.DoesNotContain("RewardText", p[1]);
                // The second reward starts as 100 plus a 50 bonus and half a second later reads as
                // the sum, 150.
                Assert.Contains("  RewardText: Your reward: 100 + 50 1X\n", p[2]);
                Assert.Contains("  RewardText: Your reward: 150 1X\n", p[3]);
                // 100 from the first reward plus 150 from the second, paid on CloseRewardButton,
                // gives 250 both saved and shown.
                Assert.Contains("Coins = 250\n", p[4]);
                Assert.Contains("  Coins: 250\n", p[4]);
            }
        }

        [Fact]
        public void CoinCounterShowsTheCoinsWithLeadingZeros()
        {
            using (var play = new Play())
            {
                Prefs(play, "Coins i 42");
                string[] p = Run(play, "scene", "tap RewardButton", "wait 0.1", "tap GetRewardButton", "scene");
                // The zeros pad the count to six digits: 42 has two digits, so four zeros; 142 has
                // three, so three.
                Assert.Contains("  Coins: 42\n  CoinsZerosText: 0000\n", p[0]);
                Assert.Contains("  Coins: 142\n  CoinsZerosText: 000\n", p[1]);
            }
        }

        [Fact]
        public void TemplateMenuButtonsAndEscape()
        {
            // p[0] after the template's off buttons; p[1] after its on buttons. The next looks
            // test Escape from the statistic and settings states, and the main screen.
            string[] p = RunFresh("wait 0.1", "tap SelectSettingsButton", "tap SoundOffButton", "tap MusicOffButton", "prefs", "scene",
                "tap SoundOnButton", "tap MusicOnButton", "prefs", "scene",
                "tap StatisticButton", "key Escape", "scene", "tap TemplateSettingsButton", "key Escape", "scene",
                "tap StatisticButton", "tap BackButton", "key Escape", "scene");
            Assert.Contains("Mixer Master: EffectsVolume -80.0 dB", p[0]);
            Assert.Contains("Mixer Master: MusicVolume -80.0 dB", p[0]);
            Assert.Contains("SoundEnabled = 0\n", p[0]);
            Assert.Contains("MusicEnabled = 0\n", p[0]);
            // The template's on buttons set full volume, 0.0 dB (20·log10(1)), not the saved
            // slider values.
            Assert.Contains("Mixer Master: EffectsVolume 0.0 dB", p[1]);
            Assert.Contains("Mixer Master: MusicVolume 0.0 dB", p[1]);
            Assert.Contains("SoundEnabled = 1\n", p[1]);
            Assert.Contains("MusicEnabled = 1\n", p[1]);
            // Escape leaves the statistic and settings states; on the main screen it quits: the last look never comes.
            Assert.Equal(5, p.Length);
            Assert.Contains("scene menu\n", p[3]);

            // The first PlayButton tap still leaves the menu up; the second loads the loading
            // scene.
            p = RunFresh("wait 0.1", "tap PlayButton", "scene", "tap PlayButton", "scene");
            Assert.Contains("scene menu\n", p[0]);
            Assert.Contains("scene loading\n", p[1]);

            // After ExitButton no screen is reported, so the only part holds no `scene` line.
            Assert.DoesNotContain("scene", RunFresh("wait 0.1", "tap ExitButton", "scene")[0]);
        }

        [Fact]
        public void PrivacyPolicyAndTheOfflineWarning()
        {
            // Offline, the premium train's buy button shows the no-connection text in place of
            // calling the store.
            string[] p = RunFresh("tap PolicyButton", "network off", "tap Circle2", "tap NoInternetBuyButton", "scene",
                "tap NoConnectOk", "scene");
            // The policy button opens the privacy page's link.
            Assert.Contains("OpenURL https://example.com/privacy", p[0]);
            Assert.Contains("  NoInternetBuyText: Buy\n", p[0]);
            Assert.Contains("  NoConnectText: No internet connection\n", p[0]);
            // The OK button closes the warning.
            Assert.DoesNotContain("NoConnectText", p[1]);
            Assert.DoesNotContain("Store: purchase", string.Join("", p));
        }

        // The rules the jobs rest on.

        [Fact]
        public void TrainArrowsWrapAroundAndLockEachOtherForHalfASecond_CirclesForATenth()
        {
            // Prev from the first train wraps to Premium. The Next right after it is locked, so
            // Premium stays; half a second later Next wraps to Classic. Circle2 straight after
            // Circle1 is ignored, so Express shows; 0.1 s later Circle2 works.
            string[] p = RunFresh("tap PrevTrainButton", "scene", "tap NextTrainButton", "scene", "wait 0.5", "tap NextTrainButton",
                "scene", "tap Circle1", "tap Circle2", "scene", "wait 0.1", "tap Circle2", "scene");
            Assert.Contains("  TrainName: Premium\n", p[0]);
            Assert.Contains("  TrainName: Premium\n", p[1]);
            Assert.Contains("  TrainName: Classic\n", p[2]);
            Assert.Contains("  TrainName: Express\n", p[3]);
            Assert.Contains("  TrainName: Premium\n", p[4]);
        }

        [Fact]
        public void TooFewCoinsBuyNoTrain()
        {
            using (var play = new Play())
            {
                // One coin short of Express's 500.
                Prefs(play, "Coins i 499");
                // A failed buy leaves the choice, the coins and the price tag as they were, and
                // logs no purchase.
                string[] p = Run(play, "tap Circle1", "tap BuyButton", "prefs", "scene");
                Assert.DoesNotContain("BuySilverTrain", p[0]);
                Assert.DoesNotContain("Express =", p[0]);
                Assert.Contains("currentTrain = 0\n", p[0]);
                Assert.Contains("  Coins: 499\n", p[0]);
                Assert.Contains("  SilverPrice: 500\n", p[0]);
                Assert.DoesNotContain("PlayText", p[0]);
            }
        }

        [Fact]
        public void CoinCounterCapsAtSixNinesAndDropsTheZerosPastFiveDigits()
        {
            using (var play = new Play())
            {
                // 1234567 is over the cap, so the counter shows 999999 and no zeros text.
                Prefs(play, "Coins i 1234567");
                string scene = Run(play, "scene")[0];
                Assert.Contains("  Coins: 999999\n", scene);
                Assert.DoesNotContain("CoinsZerosText", scene);
            }
        }

        [Fact]
        public void AtMostTwentyRewardedVideosASession()
        {
            using (var play = new Play())
            {
                // Twenty rounds of tap, wait, collect and wait 5 s, then a look and a 21st tap.
                var commands = Enumerable.Range(0, 20).SelectMany(i => new[] { "tap RewardButton", "wait 0.1", "tap GetRewardButton", "wait 5" })
                    .Concat(new[] { "scene", "tap RewardButton" }).ToArray();
                string[] p = Run(play, commands);
                // Split length minus one counts the videos shown: exactly 20.
                Assert.Equal(20, p[0].Split("Ad: rewarded video shown").Length - 1);
                // 100 + 150 + ... + 1050
                Assert.Contains("  Coins: 11500\n", p[0]);
                // The 21st tap comes after the last look, so its error is in the trailing part:
                // the reward button is no longer active.
                Assert.Contains("no active object RewardButton", p[1]);

                // A new start resets both the limit and the bonus: the reward is 100 again.
                Assert.Contains("  RewardText: Your reward: 100 1X\n", Run(play, "tap RewardButton", "wait 0.1", "scene")[0]);
            }
        }

        [Fact]
        public void VolumeSliderAtZeroTurnsItOffAndAboveZeroOn()
        {
            // p[0] both sliders at 0; p[1] both at 0.8.
            string[] p = RunFresh("tap SelectSettingsButton", "slide MusicVolume 0", "slide SoundVolume 0", "prefs", "scene",
                "slide MusicVolume 0.8", "slide SoundVolume 0.8", "prefs", "scene");
            Assert.Contains("Mixer Master: MusicVolume -80.0 dB", p[0]);
            Assert.Contains("Mixer Master: EffectsVolume -80.0 dB", p[0]);
            Assert.Contains("MusicEnabled = 0\n", p[0]);
            Assert.Contains("SoundEnabled = 0\n", p[0]);
            // 20·log10(0.8) ≈ −1.94, shown as −1.9; a slider above zero also sets the channel's
            // enabled flag back to 1.
            Assert.Contains("Mixer Master: MusicVolume -1.9 dB", p[1]);
            Assert.Contains("Mixer Master: EffectsVolume -1.9 dB", p[1]);
            Assert.Contains("MusicEnabled = 1\n", p[1]);
            Assert.Contains("SoundEnabled = 1\n", p[1]);
        }

        [Fact]
        public void DefaultButtonResetsUnitsDensityAndQuality()
        {
            // Units and quality are changed first, so the reset has something to undo. After it,
            // Back shows the menu card, and one NextQuality step shows where quality restarts.
            string[] p = RunFresh("tap SelectSettingsButton", "tap SpeedUnitsButton", "tap NextQuality", "tap DefaultButton",
                "prefs", "scene", "tap BackwardButton", "scene", "tap SelectSettingsButton", "tap NextQuality", "scene");
            Assert.Contains("metric = 1\n", p[0]);
            // Density resets to 2 (High), while quality resets to 0 (Fastest).
            Assert.Contains("Density = 2\n", p[0]);
            Assert.Contains("  DensityText: High\n", p[0]);
            Assert.Contains("Quality = 0\n", p[0]);
            Assert.Contains("  QualityText: Fastest\n", p[0]);
            Assert.Contains("  TopSpeed: 80 km/h\n", p[1]);
            // The next step goes on from the default.
            Assert.Contains("  QualityText: Fast\n", p[2]);
        }

        [Fact]
        public void OfflineTheStoreIsNotCalledAndThePanelsWarn()
        {
            // Network is off before the first command. p[0] after RestoreButton; p[1] after
            // NoAdsButton; p[2] after the banner's cross at 10 s; p[3] after FreeOrPaidButton at
            // 30 s.
            string[] p = RunFresh("network off", "tap SelectSettingsButton", "tap RestoreButton", "scene", "tap NoConnectOk",
                "tap NoAdsButton", "scene", "tap NoConnectClose", "wait 10", "tap BannerCross", "scene", "tap NoConnectClose",
                "wait 20", "tap FreeOrPaidButton", "scene");
            // The restore button shows the inline warning and starts no restore loading text.
            Assert.Contains("  NoConnectText: No internet connection\n", p[0]);
            Assert.DoesNotContain("LoadingImageText", p[0]);
            // The no-ads button opens the separate warning panel, not the inline text.
            Assert.Contains("  NoConnectPanelText: No internet connection\n", p[1]);
            Assert.DoesNotContain("NoConnectText", p[1]);
            // The banner's cross is still clicked offline and opens the same panel.
            Assert.Contains("Ad: banner cross clicked", p[2]);
            Assert.Contains("  NoConnectPanelText: No internet connection\n", p[2]);
            // Offline, no offer and no interstitial is shown.
            Assert.DoesNotContain("offerShow", p[3]);
            Assert.DoesNotContain("interstitial", p[3]);
            string all = string.Join("", p);
            Assert.DoesNotContain("IAP.buy", all);
            Assert.DoesNotContain("Store: purchase", all);
            // Split length minus one counts occurrences: the whole run may log exactly one store
            // restore line.
            Assert.Equal(1, all.Split("Store: restore").Length - 1);
        }

        [Fact]
        public void TheOffersBuyAndRestoreOfflineWarnAndLogTheError()
        {
            // The offer opens while online; only then does the network go off, so the buy and
            // restore meet the offline path from inside the offer.
            string[] p = RunFresh("wait 30", "tap FreeOrPaidButton", "network off", "tap StartOfferBuy", "scene",
                "tap NoConnectClose", "tap StartOfferRestore", "scene");
            // The offer's buy logs an analytics error with the cause instead of a purchase.
            Assert.Contains("Analytics: IAP.buy.error {source=offer, error=noInternet", p[0]);
            Assert.Contains("  NoConnectPanelText: No internet connection\n", p[0]);
            Assert.Contains("  NoConnectPanelText: No internet connection\n", p[1]);
            // Only the text from the offer's show onward is checked, so a store line from the
            // game's start earlier in p[0] does not count; no store call may follow.
            Assert.DoesNotContain("Store:", p[0].Substring(p[0].IndexOf("offerShow")) + p[1]);
        }
    }
}
