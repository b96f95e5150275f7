/*
 * Registers a builder for each of the three scenes and the prefab factories, then creates a
 * scene's objects in code when the engine runs its builder. BuildMenu creates the objects meant to
 * outlive the menu and gathers them in one list for GameManager: audio, ads, skins, share, utils,
 * the back-button dispatcher, the theme manager and the three SpawnPools. It also fills those
 * pools through the partial Add*PoolPrefabs methods. BuildLevel builds the gameplay under Game and
 * the UI parts in a fixed order under one canvas, then adds UIManager.
 */
using System;
using System.Collections.Generic;
using Managers;
using PathologicalGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Welnora.Core.Utils;
using Welnora.Jump;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The scenes the game loads by name: "Menu" (boot and licence), "InitScene" (the intro) and
    /// "Level". Each builder creates only the objects, names, tags and components that the scripts
    /// look up or that carry a script. The Level scene's parts and the prefabs are built by the
    /// partial methods in the other files of this folder.
    /// </summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            // These names are the ones GameManager passes to SceneManager.LoadScene; the builders
            // are passed as delegates and are not run here.
            Engine.RegisterScene("Menu", BuildMenu);
            Engine.RegisterScene("InitScene", BuildIntro);
            Engine.RegisterScene("Level", BuildLevel);
            // Prefab factories are registered here, while the pool prefabs are added later, inside
            // BuildMenu.
            RegisterPlayPrefabs();
            RegisterAdsPrefabs();
            RegisterHeroPrefabs();
        }

        // The parts of the Level scene and the prefabs, one file each.
        static partial void RegisterPlayPrefabs();
        static partial void RegisterAdsPrefabs();
        static partial void RegisterHeroPrefabs();
        /// <summary>
        /// These are partial void methods, so if any of them has no body elsewhere, the language
        /// drops its calls and Register and the builders still compile.
        /// </summary>
        static partial void AddPlayPoolPrefabs(SpawnPool defaultPool, SpawnPool levelPool);
        static partial void AddAdsPoolPrefabs(SpawnPool defaultPool);
        static partial void AddHeroPoolPrefabs(SpawnPool skinsPool);
        static partial void BuildGameplay(Transform game);
        static partial void BuildPlayUi(Transform ui);
        static partial void BuildAdsUi(Transform ui);
        static partial void BuildHeroesUi(Transform ui);
        static partial void BuildMenusUi(Transform ui);
        static partial void AddThemes(List<Theme> themes);

        /// <summary>
        /// The "MainCamera" tag is what Camera.main finds; z = -10 puts the camera in front of
        /// objects at z = 0.
        /// </summary>
        public static Camera MainCamera(string name, Transform parent = null)
        {
            var camera = Add<Camera>(name, parent);
            camera.tag = "MainCamera";
            camera.transform.localPosition = new Vector3(0, 0, -10);
            return camera;
        }

        // ---- Menu: the boot ------------------------------------------------------------------

        private static void BuildMenu()
        {
            MainCamera("Main Camera");
            Add<AndroidBackButtonEventDispatcher>("AndroidBackButtonEventDispatcher");
            Add<EventSystem>("EventSystem");

            var persistent = new List<GameObject>();
            var audioPlayer = Add<AudioPlayer>("AudioPlayer");
            var clips = new List<AudioClip>();
            // Enum.GetValues returns the values sorted, so clips follows the enum's order, which
            // AudioPlayer indexes with (int)sound; each clip is named after its value.
            foreach (GameSound sound in Enum.GetValues(typeof(GameSound))) clips.Add(new AudioClip(sound.ToString()));
            audioPlayer.clips = clips.ToArray();
            persistent.Add(audioPlayer.gameObject);
            persistent.Add(Add<AdsManager>("AdsManager").gameObject);
            persistent.Add(Add<HeroSkinManager>("HeroSkinManager").gameObject);
            persistent.Add(Add<ShareActivity>("ShareActivity").gameObject);
            var utils = Obj("Utils");
            Obj("Bugsnag", utils.transform);
            persistent.Add(utils);
            // The dispatcher is found again by name, so the name must match the one given to Add
            // above.
            persistent.Add(GameObject.Find("AndroidBackButtonEventDispatcher"));
            // Kept across scenes, so each new game steps to the next theme and the pooled board items
            // stay subscribed to it.
            var themes = Add<ThemeManager>("ThemeManager");
            var themeList = new List<Theme>();
            AddThemes(themeList);
            // AddThemes fills the list first; Wire then hands the filled list to the "_themes"
            // member.
            Wire(themes, "_themes", themeList);
            persistent.Add(themes.gameObject);

            var pools = Obj("Pools");
            // Item sets PoolType.Default on every pool item, which matches the first of these
            // pools.
            var defaultPool = Add<SpawnPool>("Default", pools.transform);
            var levelPool = Add<SpawnPool>("Level", pools.transform);
            var skinsPool = Add<SpawnPool>("Skins", pools.transform);
            AddPlayPoolPrefabs(defaultPool, levelPool);
            AddAdsPoolPrefabs(defaultPool);
            AddHeroPoolPrefabs(skinsPool);
            persistent.Add(pools);

            var canvas = Ui("Canvas", null, typeof(CanvasScaler), typeof(CanvasScaleSetter));
            var quitPopup = Popup<QuitPopup>("PopupQuitGame", canvas.transform);
            Button("BtnQuit", quitPopup.transform).onClick.AddListener(quitPopup.QuitGame);
            var license = Ui("LicensePopup", canvas.transform, typeof(CanvasGroup));
            // The licence popup starts hidden; GameManager.OnDataLoaded shows it while the licence
            // has not been shown yet.
            license.SetActive(false);
            var licensePopup = license.AddComponent<LicensePopup>();
            licensePopup.btnAccept = Button("BtnAccept", license.transform);
            licensePopup.btnPrivacy = Button("BtnPrivacy", license.transform);
            licensePopup.btnTerms = Button("BtnTerms", license.transform);
            licensePopup.btnLicense = Button("BtnLicense", license.transform);
            licensePopup.quitPopup = quitPopup;

            // BallSaltr sits on the same object as GameManager, because GameManager.Awake reads it
            // with GetComponent.
            var gameManagerObject = Obj("GameManager", null, typeof(BallSaltr));
            var gameManager = gameManagerObject.AddComponent<GameManager>();
            gameManager.persistentObjects = persistent;
            gameManager.licensePopup = license;
        }

        // ---- InitScene: the intro ----------------------------------------------------------

        public const float IntroLength = 3.2f;

        private static void BuildIntro()
        {
            var camera = MainCamera("Main Camera");
            // The background camera has no MainCamera tag, so Camera.main still returns the first
            // camera.
            var background = Add<Camera>("Background Camera");

            var cameraMover = Obj("IntroAnimationManager").AddComponent<IntroAnimationManager>();
            cameraMover.mainCamera = camera.transform;
            cameraMover.backgeoundCamera = background.transform;
            // The entry clip is zero-length and raises StartCmeraMove at time 0.
            cameraMover.gameObject.AddComponent<Animator>().runtimeAnimatorController =
                new RuntimeAnimatorController("IntroCamera").Clip(RuntimeAnimatorController.EntryClip, 0f, 0f, "StartCmeraMove");

            Add<EventSystem>("EventSystem");
            var canvas = Ui("Canvas", null, typeof(CanvasScaler), typeof(CanvasScaleSetter));
            var skip = Button("BtnSkip", canvas.transform);
            var buttonsAnimator = canvas.AddComponent<Animator>();
            buttonsAnimator.runtimeAnimatorController = new RuntimeAnimatorController("IntroButtons").Clip("BtnSkipShow", 0.3f).Clip("BtnSkipHide", 0.3f);

            var intro = Obj("Intro");
            var pank = Obj("Pank", intro.transform).transform;
            var armoredGlass = Obj("ArmoredGlass", intro.transform);
            var animation = intro.AddComponent<Animation>();
            // ArmAction lasts IntroLength, 3.2 s, and raises its events at 0.4, 1.2, 1.8 and 3.2
            // s, the last at the clip's very end.
            animation.clips = new RuntimeAnimatorController("Intro")
                .Clip("ArmAction", IntroLength, 0.4f, "StartCameraMove_ANIMATOR", 1.2f, "ArmoredGlassIsOutOfScreen_ANIMATOR",
                      1.8f, "StartMoveHeroes_ANIMATOR", IntroLength, "EndAnimation_ANIMATOR")
                .Clip("AmoredAction", 1.2f).Clip("BurgerAction", 2f).Clip("FaceAction", 2f).Clip("HeroesMove", 1f);
            var introAnimator = intro.AddComponent<IntroAnimator>();
            introAnimator._btnSkip = skip;
            introAnimator.anim = animation;
            introAnimator.buttonsAnimator = buttonsAnimator;
            introAnimator.mainCamera = camera.transform;
            introAnimator.pank = pank;
            introAnimator.gameObjectsToDelete = new List<GameObject> { armoredGlass };
        }

        // ---- Level -------------------------------------------------------------------------

        private static void BuildLevel()
        {
            var game = Obj("Game");
            BuildGameplay(game.transform);

            // The UI canvas is a child of Game, next to the gameplay objects built just before it.
            var ui = Ui("UI", game.transform, typeof(CanvasScaler), typeof(CanvasScaleSetter));
            // Later canvas children draw over earlier ones, so this order stacks the menus over
            // heroes, heroes over ads, and ads over the play UI.
            BuildPlayUi(ui.transform);
            BuildAdsUi(ui.transform);
            BuildHeroesUi(ui.transform);
            BuildMenusUi(ui.transform);
            Add<EventSystem>("EventSystem", ui.transform);
            Label("FPSMeter", ui.transform).gameObject.AddComponent<StatsDisplay>();
            // UIManager is added last, after every UI child it looks up by name exists.
            ui.AddComponent<UIManager>();
        }
    }
}
