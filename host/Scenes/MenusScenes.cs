/*
 * Builds the level end, settings, pause, rate, cheats and quit popups and the pause countdown
 * under the given UI transform, and adds three colour themes. Each builder wires the popup
 * script's fields to the children it makes, and some popups swap the default animator for their
 * own type. Theme derives the three spike colours from a theme's main colour by blending toward
 * black or white.
 */
using System.Collections.Generic;
using Managers;
using UnityEngine;
using UnityEngine.UI;
using Welnora.Jump;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The menus part of the Level scene: the level end, settings, pause, rate, cheats and quit
    /// popups, the pause countdown and the colour themes (the titles of the level end take the
    /// theme's colour).
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Both the length of the countdown's Start clip and the number of SetCount events placed
        /// on it.
        /// </summary>
        public const float CountDownLength = 3f;

        static partial void BuildMenusUi(Transform ui)
        {
            BuildLevelEndPopup(ui);
            BuildSettingsPopup(ui);
            BuildPausePopup(ui);
            BuildPauseCountDown(ui);
            // RatePopupAnimator takes the place of the default popup animator; the rate buttons
            // get no fields or listeners here.
            var rate = Popup<RatePopup>("PopupRate", ui, typeof(RatePopupAnimator)).transform;
            var rateBackground = Ui("Background", rate).transform;
            Button("BtnNo", rateBackground);
            Button("BtnYes", rateBackground);
            Button("BtnClose", rateBackground);
            BuildCheatsPopup(ui);
            var quit = Popup<QuitPopup>("PopupQuitGame", ui);
            // The only button in this file that gets a listener here: a click calls QuitGame
            // directly.
            Button("BtnQuit", quit.transform).onClick.AddListener(quit.QuitGame);
        }

        private static void BuildLevelEndPopup(Transform ui)
        {
            var popup = Popup<LevelEndPopup>("PopupLevelEnd", ui, typeof(LevelEndPopupAnimator));
            // An empty controller with no clips, stored on the popup.
            popup.runtimeSkinsButtonAnimator = new RuntimeAnimatorController("SkinsButton");
            var t = popup.transform;
            Button("Freespace", t);

            var top = Ui("TopButtons", t).transform;
            Button("BtnSettings", top);
            Button("BtnShare", top);
            // The leaderboard button gets a changer that holds the "Leaderboard" sprite as its
            // Android image.
            Button("BtnLeaderboard", top).gameObject.AddComponent<LeaderboardButtonImageChanger>().androidImage = new Sprite("Leaderboard");
            var moreGames = Button("BtnMoreGames", top).gameObject.AddComponent<MoreGamesButton>();
            moreGames.moreGamesWithoutNotif = new Sprite("MoreGames");
            // The more games button gets two sprites, one without and one with a notification.
            moreGames.moreGamesWithtNotif = new Sprite("MoreGamesNew");

            var bottom = Ui("BottomButtons", t).transform;
            var skinsView = Ui("View", Button("BtnSkins", bottom).transform).transform;
            Obj("Rotator", skinsView);
            Obj("glass_ball_armored", Ui("ItemPrizeSkins", skinsView).transform);
            Button("BtnRestart", bottom);

            var middle = Ui("MiddleBar", t, typeof(CanvasGroup)).transform;
            var bar = Ui("ProgressBar", middle, typeof(Animator));
            // The progress bar's Show and Hide clips run on scaled time and fire no events.
            bar.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("ProgressBar").Clip("Show", ShowLength).Clip("Hide", HideLength);
            Ui("HeroesView", bar.transform);
            var gauge = Ui("Gauge", bar.transform).transform;
            Ui("FillArea", gauge, typeof(Image));
            Label("Text", Ui("GemCount", gauge).transform);
            bar.AddComponent<ProgressBarManager>();
            Label("Score", Ui("ScoreCounter", middle, typeof(Animator)).transform).gameObject.AddComponent<LayoutElement>();
            Button("BtnMiddleBar", middle);

            var gemCounter = Ui("GemCounter", t);
            Label("Count", gemCounter.transform);
            gemCounter.transform.localScale = Vector3.zero;
            // GemCounter starts at zero scale and inactive, so it is missing from show output
            // until a script activates it.
            gemCounter.SetActive(false);

            var topPart = Ui("TopPart", t);
            // This BallGlow holds a single colour, white, for Watermelon.
            topPart.AddComponent<BallGlow>().glowColors.Add(new GlowColor { skinId = SkinId.Watermelon, color = Color.white });
            Add<SpriteRenderer>("Glow", topPart.transform);
            Label("AddedGemsCount", topPart.transform);
            Label("ScoreText", topPart.transform, "SCORE").gameObject.AddComponent<TextColorChanger>();
            Label("ScoreCount", topPart.transform);
            Label("BestScoreText", topPart.transform, "BEST").gameObject.AddComponent<TextColorChanger>();
            Label("BestScoreCount", topPart.transform);
            Label("NewHighScoreText", topPart.transform, "NEW HIGHSCORE");
            Label("NewHighScoreCount", topPart.transform);
            Ui("HeroContainer", topPart.transform, typeof(UITouchRotator));

            // The stripes row holds the rate, like, no-ads and video entries, each with its own
            // label or gem mesh.
            var stripes = Ui("Container", Ui("Special", t).transform).transform;
            Label("TextStore", Button("Rate", stripes).transform);
            var likeWelnora = Button("LikeWelnora", stripes).transform;
            Add<MeshRenderer>("gem3D", Ui("Gem", likeWelnora).transform);
            Label("Text", Ui("Value", likeWelnora).transform);
            Add<MeshRenderer>("gem3D", Ui("Gem", Button("LikeWhatGames", stripes).transform).transform);
            Label("TxtNoAds", Ui("NoAds", stripes).transform);
            var video = Button("Video", stripes).transform;
            Add<MeshRenderer>("Gem", Ui("GemPanel", video).transform);
            Ui("FlapperAnimation", video, typeof(Animator)).GetComponent<Animator>().runtimeAnimatorController =
                new RuntimeAnimatorController("Flapper").Clip("Idle", 1f);
        }

        private static void BuildSettingsPopup(Transform ui)
        {
            var clips = PopupClips("PopupSettings")
                .UnscaledClip("Hide", HideLength, 0f, "HideStart_ANIMATOR", 0f, "FadeOutViews_ANIMATOR", HideLength, "HideEnd_ANIMATOR");
            var settings = Popup<SettingsPopup>("PopupSettings", ui, typeof(SettingsPopupAnimator), clips);
            var t = settings.transform;
            var buttons = Ui("Buttons", t).transform;
            Button("BtnBack", buttons);
            Button("BtnRate", buttons);
            Toggle("TglSound", buttons, false);
            Toggle("TglMusic", buttons, false);
            Button("Header", t);
            var heroes = Ui("CanvasGroup", t, typeof(CanvasGroup)).transform;
            var animator = settings.GetComponent<SettingsPopupAnimator>();
            // The animator's list is replaced with a new one holding Hero1 to Hero3, whose
            // heroIndex runs from 1, not 0.
            animator.heroes = new List<SettingsHero>();
            for (int i = 1; i <= 3; i++)
            {
                var hero = Ui("Hero" + i, heroes).AddComponent<SettingsHero>();
                hero.heroIndex = i;
                Label("Text", hero.transform);
                animator.heroes.Add(hero);
            }
        }

        private static void BuildPausePopup(Transform ui)
        {
            // Freespace is a button of its own, and the resume button and both toggles sit under
            // Buttons.
            var t = Popup<PausePopup>("PopupPause", ui).transform;
            Button("Freespace", t);
            var buttons = Ui("Buttons", t).transform;
            Button("BtnResume", buttons);
            Label("Text", Toggle("TglMusic", buttons, false).transform);
            Label("Text", Toggle("TglSound", buttons, false).transform);
        }

        /// <summary>The countdown runs while the game is paused: its clips take unscaled time.</summary>
        private static void BuildPauseCountDown(Transform ui)
        {
            var go = Ui("PauseCountDown", ui, typeof(CanvasGroup), typeof(Animator));
            var countDown = go.AddComponent<PauseContDown>();
            countDown.canvasGroup = go.GetComponent<CanvasGroup>();
            countDown.text = Label("Count", go.transform);
            countDown.animator = go.GetComponent<Animator>();
            countDown.animator.runtimeAnimatorController = new RuntimeAnimatorController("PauseCountDown")
                .UnscaledClip("Idle", 0f).UnscaledClip("Start", CountDownLength, CountDownLength, "AnimationEnd_ANIMATOR");
            // Array.Find picks the Start clip by name so the count events can be added to it; with
            // no clip of that name it returns null.
            var start = System.Array.Find(countDown.animator.runtimeAnimatorController.animationClips, clip => clip.name == "Start");
            for (int i = 0; i < CountDownLength; i++)
            {
                // With a length of 3, SetCount gets 3 at 0 s, 2 at 1 s and 1 at 2 s, and
                // AnimationEnd fires at 3 s.
                start.events.Add(new AnimationEvent { time = i, functionName = "SetCount", parameter = (int)CountDownLength - i });
            }
        }

        private static void BuildCheatsPopup(Transform ui)
        {
            // CheatsPopupAnimator takes the place of the default popup animator.
            var t = Popup<CheatsPopup>("PopupCheats", ui, typeof(CheatsPopupAnimator)).transform;
            Button("Blocker", t);
            var background = Ui("Background", t).transform;
            Label("GemCount", Ui("Gauge", background).transform);
            // These four buttons each carry a Text label; reset, add and close have none.
            foreach (var name in new[] { "BtnAd", "BtnFps", "BtnRealoadSatr", "BtnCheatsMode" })
            {
                Label("Text", Button(name, background).transform);
            }
            Button("BtnReset", background);
            Button("BtnAdd", background);
            Button("BtnClose", background);
        }

        static partial void AddThemes(List<Theme> themes)
        {
            // Three themes, each with a saturated main colour and a pale background colour.
            themes.Add(Theme("Blue", new Color(0.30f, 0.55f, 0.90f), new Color(0.92f, 0.95f, 1f)));
            themes.Add(Theme("Green", new Color(0.35f, 0.75f, 0.45f), new Color(0.93f, 0.98f, 0.93f)));
            themes.Add(Theme("Pink", new Color(0.93f, 0.45f, 0.60f), new Color(1f, 0.94f, 0.95f)));
        }

        private static Theme Theme(string name, Color color, Color background)
        {
            // The spike body blends 30% toward black, the shadow 50% toward black and the
            // highlight 40% toward white. For Blue (0.30, 0.55, 0.90) the body is (0.21, 0.385,
            // 0.63).
            return new Theme
            {
                name = name, color = color, baclgroundColor = background,
                spikeBodyColor = Color.Lerp(color, Color.black, 0.3f),
                spikeShadowColor = Color.Lerp(color, Color.black, 0.5f),
                spikeHighlightColor = Color.Lerp(color, Color.white, 0.4f),
            };
        }
    }
}
