using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Welnora.Jump;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The play part of the Level scene: the camera with the Level, the safety floor and the
    /// bottom obstacle, the 3D background, and the UI of a run (start popup, score, hint, level
    /// name, blocker, loading, ads background).
    /// </summary>
    public static partial class Scenes
    {
        static partial void BuildGameplay(Transform game)
        {
            // The moving camera sits beside the safety floor (CameraMover looks for it there) and
            // carries the bottom obstacle, so a ball that drops off the screen blows.
            var environment = Obj("Environment", game).transform;
            var camera = MainCamera("Main Camera", environment);
            var cameraObject = camera.gameObject;
            cameraObject.AddComponent<CameraScript>();
            var colorChanger = Wire(cameraObject.AddComponent<CameraColorChanger>(), "type", ChangableObjects.Background);
            colorChanger.enabled = false;
            cameraObject.AddComponent<BGCameraChanger>();
            cameraObject.AddComponent<CameraMover>();
            Add<Level>(Level.GOName, Obj("CameraObject", game).transform);

            // The floor the ball lands on until the first glass; landing on it resets the hint.
            var floor = Obj("ColliderForNoDieAfterFirstFall", environment, typeof(BoxCollider2D));
            floor.tag = "Tutorial";
            floor.transform.localPosition = new Vector3(0, -4f, 0);
            var bottom = Add<BottomObstacle>("BottomObstacle", camera.transform);
            bottom.tag = GOTags.BottomObstacle;
            bottom.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            bottom.transform.localPosition = new Vector3(0, 0.75f - CameraScript.TallOrthographicSize, 0);

            var background = Add<BackgroundPart>("Background3D", game);
            background.part1 = Obj("Part1", background.transform, typeof(MeshFilter)).transform;
            background.part2 = Obj("Part2", background.transform, typeof(MeshFilter)).transform;
            background.meshList = new List<Mesh> { new Mesh { name = "Background" } };
        }

        static partial void BuildPlayUi(Transform ui)
        {
            var start = Popup<LevelStartPopup>(UIManager.PopupLevelStartGOName, ui, typeof(LevelStartPopupAnimator));
            var logo = Ui("Logo", start.transform);
            logo.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("Logo");
            var bottomRow = Ui("BottomRow", logo.transform).transform;
            Ui("TitleSmall", bottomRow, typeof(Image));
            var digits = Ui("Digits", bottomRow).transform;
            logo.AddComponent<LogoPositionChanger>().digitsContainer = (RectTransform)digits;
            foreach (var name in new[] { "Digit1", "Digit2" })
            {
                var digit = Ui(name, digits, typeof(Image)).AddComponent<UIImageToNumber>();
                digit.digits = new Sprite[10];
                for (int i = 0; i < 10; i++) digit.digits[i] = new Sprite(i.ToString());
            }
            // The logo takes the theme's spike colours: the title, then the digits.
            var logoColors = logo.AddComponent<Logo>();
            logoColors.logoImagesFirstPart = new List<Image> { bottomRow.Find("TitleSmall").GetComponent<Image>() };
            logoColors.logoImagesSecondPart = new List<Image>(digits.GetComponentsInChildren<Image>());
            Button("FreeSpaceLevelStart", start.transform).gameObject.AddComponent<ButtonTap>();

            var score = Ui(UIManager.ScoreUIGOName, ui);
            score.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("ScoreUI").Clip(ScoreUI.TriggerAnimationName, 0.2f);
            var container = Ui("Container", score.transform).transform;
            Ui("HitAnim", container).SetActive(false);
            Label("Score", container, "0");
            Label("TxtAdded", container);
            // The counter's gem: GemCollecting flies the collected gems to it.
            Obj("Gem3D", Ui("GemIcon", container).transform);
            Obj("Sprite", Ui("PauseButton", score.transform).transform, typeof(BoxCollider2D), typeof(PauseButtonScript));
            score.AddComponent<ScoreUI>();

            var hint = Popup<HintPopup>(UIManager.HintPopup, ui);
            hint.canvasGroup = hint.GetComponent<CanvasGroup>();
            hint.text = Label("Text", hint.transform, "tap to jump");
            hint.textNormalColor = Color.black;
            hint.textWhiteColor = Color.white;

            Label(UIManager.BoardGOName, ui).gameObject.AddComponent<LevelName>();
            Ui(UIManager.UIBlockerGOName, ui, typeof(Image));

            var loading = Ui(UIManager.LoadingGOName, ui, typeof(CanvasGroup));
            var group = loading.GetComponent<CanvasGroup>();
            group.alpha = 0;
            group.blocksRaycasts = false;
            Ui("Loader", loading.transform).SetActive(false);
            loading.AddComponent<Loading>();

            Ui("AdsBackground", ui, typeof(Image)).SetActive(false);
        }
    }
}
