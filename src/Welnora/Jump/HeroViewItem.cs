/*
 * Shows one hero skin as an item in a scroll-snap list, with tinting, fades and small DOTween
 * animations. Init sets the armored or plain layout, then spawns the skin mesh from the "Skins"
 * pool under MeshContainer and caches its materials. The tint, fade and hide methods change those
 * cached materials and switch the glass overlay that marks locked skins. Init must run before any
 * other public method, because _mesh, _materials and HeroSkin are only set there.
 * StartIdleAnimations, its completion callback, StopIdleAnimation and ResetMeshAnimations share
 * the two idle-animation flags.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Welnora.Core.Utils;
using PathologicalGames;
using UnityEngine;
using System.Linq;

namespace Welnora.Jump
{
    public class HeroViewItem : MonoBehaviour
    {
        /// <summary>
        /// Set only by Init. SkinId chooses the pooled prefab and the glow colour, and IsUnlocked
        /// chooses the tint and whether glass is shown.
        /// </summary>
        public HeroSkin HeroSkin {get; private set; }

        /// <summary>
        /// Used both as full RGB brightness and as full alpha.
        /// </summary>
        private const float UnlockedMaterialColor = 1.0f;
        /// <summary>
        /// Locked skins are tinted to RGB 0.25. Shake also uses this value as its x offset.
        /// </summary>
        private const float LockedMaterialItemColor = 0.25f;
        private const float LockedReflectionAlpha = 0.1f;

        private Transform _mesh;
        private List<Material> _materials;
        private GameObject _meshContainer;
        private GameObject _glass;
        private GameObject _glassArmored;
        private BallGlow _glow;
        /// <summary>
        /// Set by StartIdleAnimations and cleared by StopIdleAnimation. It is read when a cycle
        /// completes to decide whether to run another.
        /// </summary>
        private bool _loopIdleAnimation;
        /// <summary>
        /// Stops a second idle sequence from starting while one is playing.
        /// </summary>
        private bool _isAnimationRunning;
        private bool _isArmored;
        /// <summary>
        /// 1.15 when armored and 0.75 otherwise. It is applied again each time the mesh transform
        /// is reset.
        /// </summary>
        private float _localScale;
        private Sequence _sequence;

        /// <summary>
        /// Transform.Find returns null for a missing child, so these lookups need both named
        /// children under MeshContainer.
        /// </summary>
        private void Awake ()
        {
            _meshContainer = gameObject.GetChild("MeshContainer");
            _glass = _meshContainer.transform.Find("ItemPrizeSkins").gameObject;
            _glassArmored = _meshContainer.transform.Find("ItemPrizeSkinsArmored").gameObject;
            _glow = _meshContainer.GetComponent<BallGlow>();
        }

        /// <summary>
        /// The y offset is 1.5 for armored items and 1.6 otherwise. _localScale must be set before
        /// SpawnMesh, which applies it.
        /// </summary>
        public void Init (HeroSkin heroSkin, bool isArmored = false)
        {
            _glass.SetActive(false);
            _glassArmored.SetActive(false);
            GetComponent<ScrollSnapItem>().yOffset = isArmored ? 1.5f : 1.6f;
            _isArmored = isArmored;
            _localScale = _isArmored ? 1.15f : 0.75f;
            HeroSkin = heroSkin;
            SpawnMesh();
        }

        /// <summary>
        /// Parenting with worldPositionStays false keeps the prefab's local placement relative to
        /// the container. Renderer.materials gives per-renderer instances, so later tints affect
        /// only this mesh.
        /// </summary>
        private void SpawnMesh ()
        {
            string skinId = HeroSkin.SkinId.ToString();
            _mesh = PoolManager.Pools["Skins"].Spawn(skinId);
            _mesh.name = skinId;
            _mesh.SetParent(_meshContainer.transform, false);
            _mesh.transform.localScale = new Vector3(_localScale, _localScale, _localScale);
            _mesh.localEulerAngles = Vector3.zero;
            _materials = _mesh.GetComponent<MeshRenderer>().materials.ToList();
        }

        /// <summary>
        /// Resets scale and rotation before returning the mesh to the pool. _mesh is null
        /// afterwards, so mesh-based methods need a new SpawnMesh.
        /// </summary>
        public void DespawnMesh ()
        {
            _mesh.transform.localScale = new Vector3(_localScale, _localScale, _localScale);
            _mesh.localEulerAngles = Vector3.zero;
            _mesh.Despawn("Skins", true, null);
            _mesh = null;
        }

        private void OnDisable ()
        {
            ResetMeshAnimations();
        }

        private void OnEnable ()
        {
            ResetMeshAnimations();
        }

        /// <summary>
        /// Kill(false) stops the idle sequence without completing it, so its OnComplete does not
        /// restart the loop. The rotation then snaps back to zero.
        /// </summary>
        private void ResetMeshAnimations ()
        {
            _isAnimationRunning = false;
            if ( _mesh)
            {
                _sequence.Kill(false);
                _mesh.transform.localEulerAngles = Vector3.zero;
            }
        }

        public void SetCorrectGlowColor ()
        {
            _glow.UpdateGlowColor(HeroSkin.SkinId);
        }

        /// <summary>
        /// A locked skin becomes (0.25, 0.25, 0.25, 1) and an unlocked one (1, 1, 1, 1).
        /// </summary>
        public void SetCorrectMaterialColor ()
        {
            var color = LockedMaterialItemColor;
            if (HeroSkin.IsUnlocked)
            {
                color = UnlockedMaterialColor;
            }
            foreach (var mat in _materials)
            {
                mat.color = new Color(color, color, color, UnlockedMaterialColor);
            }
        }

        /// <summary>
        /// One cycle rotates to (10,10,0) in 1s, to (-10,-10,0) in 2s, then back to zero in 1s, 4s
        /// in all. On completion the flag is cleared and this method runs again, which sets it
        /// again, so looping lasts until StopIdleAnimation. A call during a cycle only sets the
        /// flag.
        /// </summary>
        public void StartIdleAnimations ()
        {
            _loopIdleAnimation = true;
            if (!_isAnimationRunning)
            {
                // Animation Started. Prevent Looping
                _isAnimationRunning = true;
                _sequence = DOTween.Sequence();
                _sequence.Append(_mesh.transform.DOLocalRotate(new Vector3(10f, 10f, 0f), 1f).SetEase(Ease.OutSine));
                _sequence.Append(_mesh.transform.DOLocalRotate(new Vector3(-10f, -10f, 0f), 2f).SetEase(Ease.OutSine));
                _sequence.Append(_mesh.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 1f).SetEase(Ease.Linear));
                _sequence.OnComplete(() => {
                    _isAnimationRunning = false;
                    if (_loopIdleAnimation)
                    {
                        _loopIdleAnimation = false;
                        StartIdleAnimations();
                    }
                });
            }
        }

        // Called by other classes
        public void StopIdleAnimation ()
        {
            _loopIdleAnimation = false;
        }

        /// <summary>
        /// Alpha is forced to 1 first so each DOFade runs from 1 to 0 over 0.15s. Locked skins hide
        /// their glass and unlocked skins fade their glow.
        /// </summary>
        public void FadeOut ()
        {
            foreach ( var mat in _materials )
            {
                mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, UnlockedMaterialColor);
                mat.DOFade(0, 0.15f);
            }
            if (!HeroSkin.IsUnlocked)
            {
                GlassHide(true);
            }
            else
            {
                _glow.FadeOut();
            }
        }

        /// <summary>
        /// The container is hidden and then shown after 0.15s. In the same delay materials go to
        /// alpha 0, and they fade to 1 over the next 0.15s, about 0.3s in all. Glass for locked
        /// skins appears at once.
        /// </summary>
        public void FadeIn (bool delayedFade)
        {
            float fadeDuration = 0.15f;
            float fadeDelay = fadeDuration;
            _mesh.transform.localScale = new Vector3(_localScale, _localScale, _localScale);
            _mesh.localEulerAngles = Vector3.zero;
            _meshContainer.gameObject.SetActive(false);
            var sequence = DOTween.Sequence();
            sequence.AppendCallback(() => _meshContainer.gameObject.SetActive(true));
            sequence.SetDelay(fadeDelay);
            sequence.OnComplete(() =>
            {
                if (fadeDuration == 0)
                {
                   StartIdleAnimations();
                }
            });
            foreach (var mat in _materials)
            {
                mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, 0);
                mat.DOFade(1, fadeDuration).SetDelay(fadeDelay);
            }
            if (!HeroSkin.IsUnlocked)
            {
                GlassHide(false);
            }
        }

        /// <summary>
        /// Sets alpha to 0 at once with no tween and leaves glass and glow as they are.
        /// </summary>
        public void Hide ()
        {
            foreach (var mat in _materials)
            {
                mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, 0);
            }
        }

        /// <summary>
        /// A coroutine, so it must be run through StartCoroutine. Hiding happens at the end of the
        /// current frame.
        /// </summary>
        public IEnumerator HideCo ()
        {
            yield return new WaitForEndOfFrame();
            Hide();
            if (!HeroSkin.IsUnlocked)
            {
                GlassHide();
            }
        }

        /// <summary>
        /// On first run an armored item keeps its glass off whatever hide is. After 1.5s it moves
        /// the BossIntro object from its grandparent into the mesh container, keeping world
        /// position, and shows it.
        /// </summary>
        public void GlassHide (bool hide = true)
        {
            if (_isArmored)
            {
                var isFirstRun = PlayerPrefsUtils.FirstRun();
                if (isFirstRun)
                {
                    DOVirtual.DelayedCall(1.5f, () => {
                        Transform bossIntro = transform.parent.parent.Find("BossIntro");
                        bossIntro.SetParent(_meshContainer.transform, true);
                        bossIntro.gameObject.SetActive(true);
                    }).Play();
                }
                _glassArmored.SetActive(!hide && !isFirstRun);
            }
            else
            {
                _glass.SetActive(!hide);
            }
        }

        /// <summary>
        /// Moves the mesh x by +0.25 and -0.25 twice at 0.14s per step, then back to 0 in 0.07s,
        /// 0.63s in all.
        /// </summary>
        public void Shake ()
        {
            float shakeAmount = LockedMaterialItemColor;
            float moveTime = 0.14f;
            Sequence shakeSequence = DOTween.Sequence();
            shakeSequence.Append(_mesh.DOLocalMoveX(shakeAmount, moveTime));
            shakeSequence.Append(_mesh.DOLocalMoveX(-shakeAmount, moveTime));
            shakeSequence.Append(_mesh.DOLocalMoveX(shakeAmount, moveTime));
            shakeSequence.Append(_mesh.DOLocalMoveX(-shakeAmount, moveTime));
            shakeSequence.Append(_mesh.DOLocalMoveX(0f, moveTime / 2));
            shakeSequence.SetEase(Ease.InOutSine);
            shakeSequence.Play();
        }

        /// <summary>
        /// Pulses the container to 1.2 over 0.15s, then back to 1 over 0.2s. The mesh's own scale
        /// is unchanged.
        /// </summary>
        public void ScaleAnimation ()
        {
            Sequence expandSequence = DOTween.Sequence();
            expandSequence.Append(_meshContainer.transform.DOScale(1.2f, 0.15f));
            expandSequence.Append(_meshContainer.transform.DOScale(1f, 0.2f));
            expandSequence.Play();
        }
    }
}
