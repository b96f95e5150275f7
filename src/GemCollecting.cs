/*
 * Animates gems flying from a pickup to the score counter. Init shows the first particlesCount
 * particle sprites and starts one tween sequence per particle, each staggered by 0.1 s. Each
 * particle curves past the pickup, turns half a rotation, pauses, then moves onto the counter,
 * raising GemAddedEvent as it lands. When all have landed, the particles are reset, the instance
 * is despawned and AnimationFinish is raised with this instance.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GemCollecting : MonoBehaviour
{
    public event Action GemAddedEvent;
    public event Action<GemCollecting> AnimationFinish;

    /// <summary>
    /// Home positions of particles 0, 1 and 2; the reset puts them back here, so the list must hold
    /// at least three renderers.
    /// </summary>
    private readonly Vector3 FirstParticleInitialPosition = new Vector3(-0.58f, 0.51f, 0f);
    private readonly Vector3 SecondParticleInitialPosition = new Vector3(-0.42f, 0.77f, 0f);
    private readonly Vector3 ThirdParticleInitialPosition = new Vector3(0.87f, 0.13f, 0f);

    private const string ScoreCounterGOName = "GemIcon/Gem3D";

    private int _particlesCount;

    private Transform _mainCamera;
    private Transform _scoreCounter;

    /// <summary>
    /// Init activates entries 0 to particlesCount-1, and the path helpers give distinct points only
    /// for indices 0 to 2.
    /// </summary>
    public List<SpriteRenderer> _particleRenderers;

    public void Init(int particlesCount)
    {
        _scoreCounter = GameObject.Find(ScoreCounterGOName).transform;
        _mainCamera = Camera.main.transform;

        // The count must be set before ActivateParticles and StartAnimation, because both loop
        // over it.
        _particlesCount = particlesCount;
        ActivateParticles();

        StartAnimation();
    }

    /// <summary>
    /// The particles are reset before despawning, so a reused instance starts with hidden, opaque,
    /// unturned particles in their home positions.
    /// </summary>
    void OnAnimationFinished()
    {
        Reset();

        // Despawn comes before the AnimationFinish callback, so listeners receive an instance that
        // is already back in the pool.
        PoolUtils.Despawn(transform);
        AnimationFinish(this);
    }

    void Reset()
    {
        ResetParticlesToInitialPositions();

        foreach (SpriteRenderer renderer in _particleRenderers)
        {
            // Of the colour, only alpha is restored; RGB is kept as it is.
            renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, 1f);
            renderer.transform.localEulerAngles = Vector3.zero;
            renderer.gameObject.SetActive(false);
        }
    }

    void GemAdded()
    {
        if (GemAddedEvent != null)
        {
            GemAddedEvent();
        }
    }

    void ResetParticlesToInitialPositions()
    {
        _particleRenderers[0].transform.localPosition = FirstParticleInitialPosition;
        _particleRenderers[1].transform.localPosition = SecondParticleInitialPosition;
        _particleRenderers[2].transform.localPosition = ThirdParticleInitialPosition;
    }

    void ActivateParticles()
    {
        for (int i = 0; i < _particlesCount; i++)
        {
            _particleRenderers[i].gameObject.SetActive(true);
        }
    }

    void StartAnimation()
    {
        // Each particle starts 0.1 s after the previous one; each sub-sequence lasts 0.6 + 0.3 +
        // 0.2 + 0.3 = 1.4 s, so three particles finish at 1.6 s.
        float delay = 0;
        Sequence globalSequence = DOTween.Sequence();

        Vector3 rotation = new Vector3(0, 0, 180);

        for (int i = 0; i < _particlesCount; i++)
        {
            Sequence subSequence = DOTween.Sequence();
            Transform transform = _particleRenderers[i].transform;

            subSequence.Append(transform.DOLocalPath(GetAnimationFirstPartPathPoints(i), 0.6f, PathType.CatmullRom));
            // Appended rather than joined, so the half turn starts only after the path ends.
            subSequence.Append(transform.DOLocalRotate(rotation, 0.3f));
            subSequence.AppendInterval(0.2f);
            subSequence.Append(transform.DOLocalMove(GetAnimationSecondPartEndPoint(), 0.3f));
            // Fires once per particle, so three particles raise GemAddedEvent three times.
            subSequence.OnComplete(GemAdded);

            globalSequence.Insert(delay, subSequence);

            delay += 0.1f;
        }

        globalSequence.OnComplete(OnAnimationFinished);
        globalSequence.Play();
    }

    private Vector3[] GetAnimationFirstPartPathPoints(int particleIndex)
    {
        // A lone particle takes the same arc offset as index 0 but ends at x 0, centred over the
        // counter, instead of x -1.
        if (_particlesCount == 1)
        {
            return GetSingleParticleAnimationFirstPartPoints();
        }

        return GetMultipleParticlesAnimationFirstPartPoints(particleIndex);
    }

    private Vector3 GetAnimationSecondPartEndPoint()
    {
        Vector3 scoreCounterCoordinate = GetScoreCountCoordinate();

        // Targets 0.35 above the counter at its x; the fixed z of 1.5 matches the first-part end
        // points.
        return new Vector3(scoreCounterCoordinate.x, scoreCounterCoordinate.y + 0.35f, 1.5f);
    }

    private Vector3[] GetSingleParticleAnimationFirstPartPoints()
    {
        Vector3 initialCoordinate = GetGemInitialCoordinate();

        Vector3 firstPoint = initialCoordinate + new Vector3(-0.8f, 2.5f, 0f);
        Vector3 scoreCounterCoordinate = GetScoreCountCoordinate();
        Vector3 secondPoint = new Vector3(0, scoreCounterCoordinate.y + 0.35f, 1.5f);

        return new Vector3[] {firstPoint, secondPoint};
    }

    private Vector3[] GetMultipleParticlesAnimationFirstPartPoints(int pointIndex)
    {
        Vector3 initialCoordinate = GetGemInitialCoordinate();

        Vector3 middlePoint = initialCoordinate + GetMiddlePointForMultipleParticlesAnimationFirstPart(pointIndex);
        Vector3 endPoint = GetEndPointForMultipleParticlesAnimationFirstPart(pointIndex);

        return new Vector3[] {middlePoint, endPoint};
    }

    private Vector3 GetGemInitialCoordinate()
    {
        return _mainCamera.InverseTransformPoint(transform.position);
    }

    private Vector3 GetMiddlePointForMultipleParticlesAnimationFirstPart(int index)
    {
        switch (index)
        {
            case 0:
                return new Vector3(-0.8f, 2.5f, 0f);

            case 1:
                return new Vector3(-1.5f, 2.5f, 0f);

            case 2:
                return new Vector3(1.2f, 2.5f, 0f);
        }

        // Indices outside 0 to 2 get no offset, so such a particle's arc passes through the gem's
        // own camera-space position.
        return Vector3.zero;
    }

    private Vector3 GetEndPointForMultipleParticlesAnimationFirstPart(int index)
    {
        Vector3 scoreCounterCoordinate = GetScoreCountCoordinate();

        switch (index)
        {
            case 0:
                return new Vector3(-1f, scoreCounterCoordinate.y + 0.35f, 1.5f);

            case 1:
                return new Vector3(0, scoreCounterCoordinate.y + 0.35f, 1.5f);

            case 2:
                return new Vector3(1, scoreCounterCoordinate.y + 0.35f, 1.5f);
        }

        // Indices outside 0 to 2 end the first part at the camera-space origin.
        return Vector3.zero;
    }

    private Vector3 GetScoreCountCoordinate()
    {
        return _mainCamera.InverseTransformPoint(_scoreCounter.position);
    }
}
