/*
 * Animates a collected chest. Init pins the object to the main camera, disables its collider and
 * animator, and tweens the child "Shape" along a curve toward the pause button, using points in
 * the camera's local space. When those tweens complete, the static ChestTakenEvent is raised and
 * the object is destroyed.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ChestCollecting : MonoBehaviour
{
    /// <summary>
    /// Static, so listeners subscribe once for every chest rather than for each instance.
    /// </summary>
    public static event Action ChestTakenEvent;

    private const string PauseBtnGOName = "PauseButton";
    private const string ChestGOName = "Shape";

    private Transform _mainCamera;
    private Transform _btnPause;
    private Transform _chest;

    public void Init()
    {
        _btnPause = GameObject.Find(PauseBtnGOName).transform;
        _chest = transform.Find(ChestGOName).transform;

        _mainCamera = Camera.main.transform;
        // After parenting and zeroing the local position, transform.position equals the camera's
        // position, so GetChestInitialCoordinate returns the origin and the first path point works
        // out to (-0.8, -2, 0).
        transform.SetParent(_mainCamera);
        transform.localPosition = Vector3.zero;

        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<Animator>().enabled = false;

        StartAnimation();
    }

    void OnAnimationEnd()
    {
        OnChestTaken();
    }

    void OnChestTaken()
    {
        if (ChestTakenEvent != null)
        {
            ChestTakenEvent();
        }

        Destroy(gameObject);
    }

    void StartAnimation()
    {
        Sequence sequence = DOTween.Sequence();

        Vector3 rotation = new Vector3(-90, 0, 90);

        Sequence firstPartSequence = DOTween.Sequence();
        // The 0.3 s rotation is joined to the 0.6 s path so both start together; the 0.4 s move
        // follows, so the whole run lasts 1 s before OnAnimationEnd.
        firstPartSequence.Append(_chest.DOLocalPath(GetChestAnimationFirstPartPoints(), 0.6f, PathType.CatmullRom));
        firstPartSequence.Join(_chest.DOLocalRotate(rotation, 0.3f));
        firstPartSequence.Append(_chest.DOLocalMove(GetAnimationSecondPartEndPoint(), 0.4f));
        firstPartSequence.OnComplete(OnAnimationEnd);

        sequence.Play();
    }

    private Vector3[] GetChestAnimationFirstPartPoints()
    {
        Vector3 initialCoordinate = GetChestInitialCoordinate();

        Vector3 firstPoint = initialCoordinate + new Vector3(-0.8f, -2f, 0f);
        Vector3 pauseBtnCoordinate = GetPauseButtonCoordinate();
        Vector3 secondPoint = new Vector3(0, pauseBtnCoordinate.y, 0);

        return new Vector3[] {firstPoint, secondPoint};
    }

    private Vector3 GetAnimationSecondPartEndPoint()
    {
        Vector3 pauseBtnCoordinate = GetPauseButtonCoordinate();

        return new Vector3(pauseBtnCoordinate.x - 1.1f, pauseBtnCoordinate.y, pauseBtnCoordinate.z);
    }

    private Vector3 GetChestInitialCoordinate()
    {
        return _mainCamera.InverseTransformPoint(transform.position);
    }

    private Vector3 GetPauseButtonCoordinate()
    {
        return _mainCamera.InverseTransformPoint(_btnPause.position);
    }
}
