/*
 * Builds the hero unlock and skins popups and supplies the hero objects: one model per SkinId,
 * registered both as a resource prefab and in the skins pool, the carousel item and the BurgerEat
 * ending. HeroMesh serves both registrations, so a hero always shows in the output as its material
 * name in braces. The constants set the clip lengths and event times that the popup and button
 * scripts wait on.
 */
using System;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Welnora.Jump;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The heroes' part: the hero unlock and skins popups, the hero meshes (ball skins and "Skins"
    /// pool items), the carousel's HeroViewItem and the boss ending (BurgerEat).
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Length of the unlock popup's Show clip; the HeroSpin event fires at its end, well after
        /// ShowEnd at 0.35 s.
        /// </summary>
        public const float HeroSpinTime = 1.8f;
        /// <summary>Longer than the boss's 0.3 s turn, after which the hide restarts with the burger's exit code.</summary>
        public const float HeroUnlockHideLength = 0.5f;
        /// <summary>
        /// Length of each button clip on the unlock popup; ClaimBtnHideEnd fires at this time.
        /// </summary>
        public const float HeroButtonsLength = 0.3f;
        /// <summary>
        /// Length of the BurgerEat entry clip; its last face event fires at 2.2 s, before the clip
        /// ends.
        /// </summary>
        public const float BurgerEatLength = 2.5f;

        static partial void BuildHeroesUi(Transform ui)
        {
            BuildHeroUnlockPopup(ui);
            BuildSkinPopup(ui);
        }

        static partial void RegisterHeroPrefabs()
        {
            // Enum.GetValues covers every SkinId; the name is a local declared inside the loop, so
            // each factory keeps its own hero name.
            foreach (SkinId id in Enum.GetValues(typeof(SkinId)))
            {
                var name = id.ToString();
                Engine.RegisterPrefab("Prefabs/GameplayHeroes/" + name, () => HeroMesh(name));
            }
            // The BurgerEat method itself is the factory, so each load builds a fresh ending.
            Engine.RegisterPrefab("Prefabs/UI/Popups/BurgerEat", BurgerEat);
        }

        static partial void AddHeroPoolPrefabs(SpawnPool skinsPool)
        {
            foreach (SkinId id in Enum.GetValues(typeof(SkinId)))
            {
                var name = id.ToString();
                skinsPool.AddPrefab(name, () => HeroMesh(name));
            }
            // The carousel item is pooled beside the hero models in the same skins pool.
            skinsPool.AddPrefab("HeroViewItem", HeroViewItemPrefab);
        }

        /// <summary>A hero's model: its placeholder material bears the hero's name.</summary>
        private static GameObject HeroMesh(string name)
        {
            var mesh = Obj(name, null, typeof(MeshRenderer));
            // Describe prints the material name in braces, so show output gives the hero as, for
            // example, {Watermelon}.
            mesh.GetComponent<MeshRenderer>().material.name = name;
            return mesh;
        }

        private static void BuildHeroUnlockPopup(Transform ui)
        {
            // Show fires ShowStart at 0 s, ShowEnd at 0.35 s and HeroSpin at 1.8 s; Hide fires
            // HideEnd at 0.5 s.
            var clips = PopupClips("PopupHeroUnlock").UnscaledClip("Show", HeroSpinTime, 0f, "ShowStart_ANIMATOR",
                ShowLength, "ShowEnd_ANIMATOR", HeroSpinTime, "HeroSpin_ANIMATOR")
                .UnscaledClip("Hide", HeroUnlockHideLength, 0f, "HideStart_ANIMATOR", HeroUnlockHideLength, "HideEnd_ANIMATOR");
            var popup = Popup<HeroUnlockPopup>("PopupHeroUnlock", ui, null, clips);
            var t = popup.transform;
            Ui("CurrentHeroContainer", t);
            var newHero = Ui("NewHeroContainer", t, typeof(Animator), typeof(UITouchRotator));
            // Both glass ball models start inactive and do not show until a script activates one.
            Obj("glass_ball_normal", newHero.transform, typeof(MeshRenderer)).SetActive(false);
            Obj("glass_ball_armored", newHero.transform, typeof(MeshRenderer)).SetActive(false);
            // These controllers are stored on the popup and are not attached to any Animator here.
            popup.glassAnim = new RuntimeAnimatorController("GlassBall").Clip("RayExplosion", 1f);
            popup.glassArmoredAnim = new RuntimeAnimatorController("GlassBallArmored").Clip("RayExplosion", 1f);
            Label("UnlockText", t);
            Obj("UnlockParticles", t, typeof(ParticleSystem));

            var buttons = Ui("Buttons", t);
            // Three 0.3 s clips without events, and ClaimBtnHide, which fires ClaimBtnHideEnd at
            // its end; the controller beside this Animator receives that event.
            buttons.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("HeroUnlockButtons")
                .Clip("ClaimBtnShow", HeroButtonsLength).Clip("OkBtnShow", HeroButtonsLength).Clip("OkBtnHide", HeroButtonsLength)
                .Clip("ClaimBtnHide", HeroButtonsLength, HeroButtonsLength, "ClaimBtnHideEnd_ANIMATOR");
            buttons.AddComponent<HeroUnlockButtonsController>();
            Label("Text", Ui("Reflection", Button("BtnClaim", buttons.transform).transform).transform);
            Button("BtnOk", buttons.transform);

            var gemCount = Label("Text", Ui("GemCount", t).transform);
            var added = Ui("AddedGemCounter", t);
            added.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("AddedGemCounter")
                .Clip("CountingShowWide", 1f).Clip("CountingShowTall", 1f).Clip("Hide", HideLength);
            Label("Text", added.transform);

            // The progress bar script sits on the popup root; its counter is the GemCount label
            // created just above, not a new one.
            var bar = popup.gameObject.AddComponent<HeroUnlockProgressBar>();
            var gauge = Ui("ProgressBar", t);
            bar.fillArea = Ui("FillArea", gauge.transform).AddComponent<Image>();
            bar.unlockGaugeCount = Label("GemCount", gauge.transform);
            bar.unlockCounter = gemCount;
        }

        private static void BuildSkinPopup(Transform ui)
        {
            // SkinPopupAnimator takes the place of the default popup animator.
            var popup = Popup<SkinPopup>("PopupSkins", ui, typeof(SkinPopupAnimator));
            var t = popup.transform;
            var container = Obj("Container", t);
            Add<ScrollSnap>("Scroll", container.transform);
            Obj("BossIntro", container.transform).SetActive(false);
            Label("NameText", t).gameObject.AddComponent<TextColorChanger>();

            var gauge = Ui("Gauge", t);
            popup._fillArea = Ui("FillArea", gauge.transform).AddComponent<Image>();
            var hint = Ui("HintText", gauge.transform, typeof(CanvasGroup));
            Label("TxtUnlockHint", hint.transform);
            Obj("gem3D", Ui("Icon", hint.transform).transform, typeof(MeshRenderer));

            Ui("Lock", t, typeof(Image));
            // BtnPlay, BtnLike and BtnFollow each get a Content child with its own Image.
            foreach (var name in new[] { "BtnPlay", "BtnLike", "BtnFollow" }) Ui("Content", Button(name, t).transform, typeof(Image));
            foreach (var name in new[] { "BtnBack", "BtnCenter", "BtnNext", "BtnPrev" }) Button(name, t);
            Button("BtnSaveHero", t).gameObject.AddComponent<CanvasGroup>();
            // The unlock particles start inactive.
            Obj("UnlockAnimation", t, typeof(ParticleSystem)).SetActive(false);
        }

        /// <summary>A carousel item: the hero mesh goes into MeshContainer, under its glass and glow (one colour per hero).</summary>
        private static GameObject HeroViewItemPrefab()
        {
            var item = Obj("HeroViewItem", null, typeof(ScrollSnapItem));
            var container = Obj("MeshContainer", item.transform);
            Obj("Glow", container.transform, typeof(SpriteRenderer));
            Obj("ItemPrizeSkins", container.transform);
            Obj("ItemPrizeSkinsArmored", container.transform);
            var glow = container.AddComponent<BallGlow>();
            foreach (SkinId id in Enum.GetValues(typeof(SkinId)))
            {
                // Colour per hero: red 1, green id/8, blue 1 minus id/8. Id 0 gives (1, 0, 1) and
                // id 4 gives (1, 0.5, 0.5).
                glow.glowColors.Add(new GlowColor { skinId = id, color = new Color(1f, (int)id / 8f, 1f - (int)id / 8f) });
            }
            item.AddComponent<HeroViewItem>();
            return item;
        }

        /// <summary>The boss ending: the burger's clip (with its sound events) plays when its animator is enabled.</summary>
        private static GameObject BurgerEat()
        {
            var burger = Obj("BurgerEat", null, typeof(BurgerAnimSoundManager));
            var animator = burger.AddComponent<Animator>();
            // With the Animator disabled, the entry clip waits until a script turns the Animator
            // on.
            animator.enabled = false;
            // The entry clip fires cage, swoosh and four face events between 0.2 s and 2.2 s; the
            // Hide clip fires HideComplete at 0.25 s.
            animator.runtimeAnimatorController = new RuntimeAnimatorController("BurgerEat")
                .Clip(RuntimeAnimatorController.EntryClip, BurgerEatLength, 0.2f, "GlassCage_ANIMATOR", 0.4f, "MetalCage_ANIMATOR",
                      0.7f, "HeroSwoosh_ANIMATOR", 1f, "Face1_ANIMATOR", 1.4f, "Face2_ANIMATOR", 1.8f, "Face3_ANIMATOR", 2.2f, "Face4_ANIMATOR")
                .Clip("Hide", HideLength, HideLength, "HideComplete_ANIMATOR");
            var popup = burger.AddComponent<BurgerPopup>();
            // Both buttons are children of the burger object, so they appear and disappear with
            // it.
            popup.btnPlayOn = Button("BtnPlayOn", burger.transform);
            popup.btnShare = Button("BtnShare", burger.transform);
            return burger;
        }
    }
}
