/*
 * Builds the ads popups under the given UI transform, registers the chest and gem animation
 * prefabs by resource path, and adds the pooled question chest, all through SceneKit helpers. Each
 * popup is a CanvasGroup with an Animator whose clips fire timed events, and each builder wires
 * the popup script's fields to the children it creates. The methods marked partial implement hooks
 * of Scenes; C# drops calls to a partial method that has no implementation.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The ads part of the Level scene: the revive, chest, video offer, reward and memory error
    /// popups, the chest icon, the chest and gem explosion prefabs and the question chest a board
    /// gets in place of its gems; and the collision matrix's rule for the revived ball.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>The layer of the obstacles and spikes; a revived ball (layer 20) passes through it while it blinks.</summary>
        public const int ObstacleLayer = 10;

        static partial void BuildAdsUi(Transform ui)
        {
            // This changes the global 2D collision matrix, so every object on layer 20, not only
            // the ball, passes through ObstacleLayer until the setting is changed.
            Physics2D.IgnoreLayerCollision(20, ObstacleLayer);
            BuildRevivePopup(ui);
            BuildChestPopup(ui);
            BuildVideoPopup(ui);
            BuildRewardPopup(ui);
            var memoryError = Popup<PopupMemoryError>("PopupMemoryError", ui);
            // The memory error popup keeps the default Show and Hide clips, and only its OK button
            // is stored on the script.
            memoryError.btnOk = Button("BtnOk", memoryError.transform);

            var chestManager = Ui("ChestManager", ui).AddComponent<ChestManager>();
            chestManager.chestImage = Ui("ChestImage", chestManager.transform).AddComponent<Image>();
            // ChestImage starts inactive, so it is missing from show output and snapshots until
            // something activates it.
            chestManager.chestImage.gameObject.SetActive(false);
        }

        private static void BuildRevivePopup(Transform ui)
        {
            // Clip arguments are a name, a length in seconds, then pairs of event time and event
            // name. Here Show fires ShowStart and the swoosh sound at 0 s, and the particle and
            // ShowEnd at 0.35 s (ShowLength); HideWithoutScale fires HideEnd at 0.25 s.
            var clips = PopupClips("PopupRevive")
                .UnscaledClip("Show", ShowLength, 0f, "ShowStart_ANIMATOR", 0f, "SwooshSound_ANIMATOR", ShowLength, "PlayParticle_ANIMATOR", ShowLength, "ShowEnd_ANIMATOR")
                .UnscaledClip("HideWithoutScale", HideLength, 0f, "HideStart_ANIMATOR", HideLength, "HideEnd_ANIMATOR");
            var revive = Popup<RevivePopup>("PopupRevive", ui, null, clips);
            var t = revive.transform;
            // The same CanvasGroup the Popup helper created for the interaction group, so the
            // script and the group act on one component.
            revive.canvasGroup = revive.GetComponent<CanvasGroup>();
            var hero = Obj("Hero", t, typeof(Animator));
            // The Exit clip lasts 0.3 s of unscaled time and fires no events.
            hero.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController("Hero").UnscaledClip("Exit", 0.3f);
            revive.heroContainer = Obj("HeroContainer", hero.transform).transform;
            Add<MeshRenderer>("Stars", Obj("HeadStars", t).transform);
            var best = Ui("BestScore", t).transform;
            revive.bestGemsText = Label("TxtBest", best);
            Add<MeshRenderer>("Gem", best);
            revive.particle = Add<ParticleSystem>("Particle", t);
            var buttons = Ui("Buttons", t).transform;
            Button("BtnOk", buttons);
            Button("BtnCancel", buttons);
        }

        private static void BuildChestPopup(Transform ui)
        {
            var chest = Popup<ChestPopup>("PopupChest", ui);
            var t = chest.transform;
            // The chest popup has three parts (offer, before unlock, after unlock), each with its
            // own CanvasGroup wired to its own field.
            var container = Ui("ChestContainer", Ui("ChestPart", t).transform).transform;
            var question = Obj("QuestionChest", container, typeof(Animator));
            chest.questionAnimator = question.GetComponent<Animator>();
            // These clips run on scaled time. Unlock lasts 2.36 s, plays the opening sound at 0 s
            // and fires QuestionChestUnlockEnd at its end.
            chest.questionAnimator.runtimeAnimatorController = new RuntimeAnimatorController("QuestionChest")
                .Clip("RBounce", 0.2f).Clip("FastRotate", 1.4f)
                .Clip("Unlock", 2.36f, 0f, "LongChestOpeningSound_ANIMATOR", 2.36f, "QuestionChestUnlockEnd_ANIMATOR");
            // Animation events reach the components on the animator's own object, so
            // ChestAnimationManager sits beside the QuestionChest animator and holds a reference
            // back to the popup.
            question.AddComponent<ChestAnimationManager>()._chestPopup = chest;
            chest.questionShape = Add<MeshRenderer>("Shape", question.transform).transform;
            Obj("RewardedChestContainer", chest.questionShape);
            chest.chestOpenParticle = Add<ParticleSystem>("ChestOpenParticle", container);
            chest.gemExplodeParticle = Add<ParticleSystem>("GemExplodeParticle", container);

            var offer = Ui("OfferPart", t, typeof(CanvasGroup));
            chest.offerCanvasGroup = offer.GetComponent<CanvasGroup>();
            chest.btnChest = Button("BtnChest", offer.transform);
            chest.btnWatch = Button("BtnWatch", offer.transform);
            chest.btnMissout = Button("BtnMissout", offer.transform);

            var before = Ui("BeforeUnlockPart", t, typeof(CanvasGroup));
            chest.beforeUnlockCanvasGroup = before.GetComponent<CanvasGroup>();
            chest.txtYouWon = Label("TxtYouWon", before.transform);
            chest.txtChestName = Label("TxtChestName", before.transform);
            chest.btnOpen = Button("BtnOpen", before.transform);
            // Until a script enables it, BtnOpen shows as [disabled] and a click on it only prints
            // a note.
            chest.btnOpen.interactable = false;

            var after = Ui("AfterUnlockPart", t, typeof(CanvasGroup));
            chest.afterUnlockCanvasGroup = after.GetComponent<CanvasGroup>();
            var panel = Ui("Panel", after.transform).transform;
            Label("Reward", panel);
            chest.gemMesh = Obj("GemMesh", panel);
        }

        private static void BuildVideoPopup(Transform ui)
        {
            // VideoPopupAnimator takes the place of the default popup animator; the Flapper clips
            // have no events.
            var t = Popup<VideoPopup>("PopupVideo", ui, typeof(VideoPopupAnimator)).transform;
            Add<MeshRenderer>("GemIcon", t);
            var buttons = Ui("Buttons", t).transform;
            Button("BtnWatch", buttons);
            Button("BtnCancel", buttons);
            Obj("FlapperAnimation", Ui("Flapper", t).transform, typeof(Animator)).GetComponent<Animator>().runtimeAnimatorController =
                new RuntimeAnimatorController("Flapper").UnscaledClip("Show", ShowLength).UnscaledClip("Hide", HideLength);
        }

        private static void BuildRewardPopup(Transform ui)
        {
            var reward = Popup<RewardPopup>("PopupReward", ui, typeof(RewardPopupAnimator));
            var t = reward.transform;
            reward.chestContainer = Obj("ChestContainer", t).transform;
            reward.chestAnimator = Obj("Chest", reward.chestContainer, typeof(Animator)).GetComponent<Animator>();
            reward.chestAnimator.runtimeAnimatorController = new RuntimeAnimatorController("Chest").Clip("Open", 1f);
            reward.chestOpeningParticle = Add<ParticleSystem>("ChestOpeningParticle", t);
            // The gem explosion object starts inactive; only the chest's Open clip, 1 s on scaled
            // time, exists on the reward popup's chest.
            reward.gemExplodingParticle = Add<ParticleSystem>("GemExplodingParticle", t).gameObject;
            reward.gemExplodingParticle.SetActive(false);
            var panel = Ui("Panel", t, typeof(CanvasGroup));
            reward.rootCanvasGroup = panel.GetComponent<CanvasGroup>();
            reward.rewardText = Label("TxtReward", panel.transform);
            reward.gemMesh = Add<MeshRenderer>("GemMesh", panel.transform);
            Button("BtnOk", panel.transform);
        }

        static partial void RegisterAdsPrefabs()
        {
            // Each registration stores a factory, so every load of the path builds a new object.
            Engine.RegisterPrefab("Prefabs/GemExplodeAnimation", () => AnimatedObj("GemExplodeAnimation", "Start", 0.5f));
            foreach (var name in new[] { "LargeChest", "RareChest", "SuperRareChest" })
            {
                // The foreach variable is a fresh variable on each pass, so each of the three
                // factories builds its own chest name.
                Engine.RegisterPrefab("Prefabs/Chests/" + name, () => AnimatedObj(name, "Open", 1f));
            }
        }

        /// <summary>
        /// A root object whose Animator has a single clip, named by trigger and with no events.
        /// </summary>
        private static GameObject AnimatedObj(string name, string trigger, float length)
        {
            var go = Obj(name, null, typeof(Animator));
            go.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(name).Clip(trigger, length);
            return go;
        }

        static partial void AddAdsPoolPrefabs(SpawnPool defaultPool)
        {
            defaultPool.AddPrefab("QuestionChest", () =>
            {
                // The pooled chest is tagged "Chest" and has a trigger BoxCollider2D, so it
                // reports overlaps without pushing the ball, and it is marked as belonging to the
                // default pool.
                var chest = Obj("QuestionChest", null, typeof(Animator), typeof(ChestCollecting));
                chest.tag = "Chest";
                chest.AddComponent<BoxCollider2D>().isTrigger = true;
                chest.AddComponent<Poolable>().PoolType = PoolType.Default;
                Obj("Shape", chest.transform);
                return chest;
            });
        }
    }
}
