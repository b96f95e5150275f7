/*
 * Moves an asset along its alternative positions without tweens. Path points and tags are parsed
 * the same way as in AssetMover, but each FixedUpdate steps the parent transform toward the next
 * point by a fixed distance with Vector3.MoveTowards. On arrival, CalculateInfoToNextPoint picks
 * the direction and the next pair of points and works out the pause. It then either resumes at
 * once or stops motion and resumes through a DOVirtual delayed call. _isStarted gates FixedUpdate,
 * so the object moves only while it is set. Init must run before StartMoving, because Init
 * captures the parent transform that gets moved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SaltrSDK.Domain.InternalModel.Canvas;
using SaltrSDK.Domain.Model.Canvas;
using UnityEngine;

namespace Welnora.Jump.Common
{
    public class AssetMoverNew : MonoBehaviour
    {
        private const string TagNameInit = "init_";

        private const string TagNameDefault = "default";

        private const string TagNameReset = "reset";

        private const string TagNameSpeed = "speed_";

        private const string TagNamePause = "pause_";

        private const string TagNameResetPoint = "resetPoint";

        /// <summary>
        /// Units per fixed step are this × SpeedFactor / 100: at SpeedFactor 1 that is 0.03, or 1.5
        /// units per second at Unity's default 0.02 s fixed step.
        /// </summary>
        private const float MovingDefaultSpeed = 3f;

        private readonly List<MoverPathPoint> _moverPathPoints = new List<MoverPathPoint>();

        private AltPositionDirection _altPositionDirection = AltPositionDirection.Forward;

        private int _currentPositionIndex;

        private int _resetPointPositionIndex = -1;

        private float _boardHeight;

        /// <summary>
        /// Set once the default point's init pause has been added, so that pause delays only the
        /// first pass.
        /// </summary>
        private bool _initPauseApplied;

        private MoverPathPoint _currentPoint;

        private MoverPathPoint _nextPoint;

        private int _nextPointIndex;

        /// <summary>
        /// Leftover step length from the last arrival, added to the next move so the object keeps
        /// an even pace through turns.
        /// </summary>
        private float _skippedDistance;

        private float _step;

        private bool _isStarted;

        /// <summary>
        /// Captured in Init; this is the transform that actually moves.
        /// </summary>
        private Transform _parentTransform;

        private SLTCanvasAsset _sltAsset;

        public void Init(SLTCanvasAsset asset, float boardHeight)
        {
            _sltAsset = asset;
            _boardHeight = boardHeight;
            _parentTransform = transform.parent;
        }

        public void StartMoving()
        {
            ParseMoverPathOutOfAltPositions();
            // Unlike AssetMover, the coroutine always starts; the check for a path of two points or
            // more runs after the 0.4 second wait.
            this.StartCoroutine(this.StartMovingCo());
        }

        private IEnumerator StartMovingCo()
        {
            yield return new WaitForSeconds(0.4f);

            if (_moverPathPoints.Count > 1)
            {
                _currentPositionIndex = 0;
                // Motion starts from wherever the parent was placed, not from point 0; the first
                // leg heads straight for the next point.
                CalculateInfoToNextPoint();
            }
        }

        private void CalculateInfoToNextPoint()
        {
            UpdateMovingDirection();
            UpdateMovingPoints();

            // The delay comes from the point just reached, before any reset is applied, so a
            // reset-tagged point still waits out its own pause.
            var delay = CalculateDelay();

            // wait for delay and play
            if (delay > 0f)
            {
                _isStarted = false;
                // Tag values are thousandths of a second: pause_500 waits 0.5 s.
                DOVirtual.DelayedCall(delay * 0.001f, () =>
                {
                    UpdateMovingInfo();
                    _isStarted = true;
                });
            }
            // or just update info and play
            else
            {
                UpdateMovingInfo();
            }
        }

        private void UpdateMovingInfo()
        {
            // A reset-tagged point moves the parent straight to the reset index and starts the
            // next leg from there.
            if (_currentPoint.ShouldResetToResetPoint)
            {
                _currentPositionIndex = _resetPointPositionIndex;
                _altPositionDirection = AltPositionDirection.Forward;
                _parentTransform.localPosition = _moverPathPoints[_currentPositionIndex].Position;
                CalculateInfoToNextPoint();
            }
            else
            {
                _step = (MovingDefaultSpeed * _currentPoint.SpeedFactor) / 100f;
                // Also set after a delayed call; after a reset, the recursive call starts motion
                // itself, or leaves it stopped for the reset point's pause.
                _isStarted = true;
            }
        }

        /// <summary>
        /// Returns the point's pause plus, on the first visit to a default point only, its init
        /// pause; unlike in AssetMover, the two add up.
        /// </summary>
        private float CalculateDelay()
        {
            var delay = _currentPoint.Pause;
            if (!_initPauseApplied && _currentPoint.IsDefault && _currentPoint.InitPause > 0f)
            {
                delay += _currentPoint.InitPause;
                _initPauseApplied = true;
            }

            return delay;
        }

        private void UpdateMovingPoints()
        {
            // The direction's integer value is the index step.
            _nextPointIndex = _currentPositionIndex + (int) _altPositionDirection;
            _nextPoint = _moverPathPoints[_nextPointIndex];
            _currentPoint = _moverPathPoints[_currentPositionIndex];
        }

        private void UpdateMovingDirection()
        {
            if (_currentPositionIndex == 0)
            {
                _altPositionDirection = AltPositionDirection.Forward;
            }
            else if (_currentPositionIndex == _moverPathPoints.Count - 1)
            {
                _altPositionDirection = AltPositionDirection.Backward;
            }
        }

        private void FixedUpdate()
        {
            if (_isStarted)
            {
                // Measured before moving, so it is the distance this step had left to cover.
                var remainingDistance = Vector3.Distance(_parentTransform.localPosition, _nextPoint.Position);

                MoveToNextPoint();

                // The carried leftover is spent by the move above, so it is cleared once used.
                if (_skippedDistance != 0)
                {
                    _skippedDistance = 0;
                }

                if (ReachedNextPoint())
                {
                    _currentPositionIndex = _nextPointIndex;
                    // Overshoot is carried into the next leg: a step of 0.03 with 0.01 left gives
                    // 0.02 extra, so the next move covers 0.05.
                    _skippedDistance = _step - remainingDistance;
                    CalculateInfoToNextPoint();
                }
            }
        }

        private void MoveToNextPoint()
        {
            // MoveTowards lands exactly on the target when the step covers the remaining distance,
            // which ReachedNextPoint relies on.
            _parentTransform.localPosition = Vector3.MoveTowards(_parentTransform.localPosition, _nextPoint.Position,
                _step + _skippedDistance);
        }

        private bool ReachedNextPoint()
        {
            // Exact float comparison of x and y works because MoveTowards returns the target
            // itself on arrival; z is not compared.
            return _parentTransform.localPosition.x == _nextPoint.Position.x &&
                   _parentTransform.localPosition.y == _nextPoint.Position.y;
        }

        /// <summary>
        /// Asset-level speed comes from the first tag beginning with "speed_" (case-sensitive),
        /// read as a percentage.
        /// </summary>
        private float ParseAssetSpeedFactorTag()
        {
            var speedFactor = 1.0f;

            if (_sltAsset.Tags != null && _sltAsset.Tags.Count > 0)
            {
                var tag = _sltAsset.Tags.FirstOrDefault(s => s.StartsWith(TagNameSpeed));

                if (tag != null)
                {
                    speedFactor = float.Parse(tag.Split('_')[1]) * 0.01f;
                }
            }

            return speedFactor;
        }

        /// <summary>
        /// Same parsing rules as AssetMover: default, reset and resetPoint match whole, in any
        /// case; init_, speed_ and pause_ match anywhere in the lower-cased tag, with the value
        /// after the first underscore.
        /// </summary>
        private void ParseMoverPathOutOfAltPositions()
        {
            try
            {
                var assetSpeedFactor = ParseAssetSpeedFactorTag();
                _moverPathPoints.Clear();

                foreach (var placeHolder in _sltAsset.AltPositions)
                {
                    var point = new MoverPathPoint(
                        BallSaltr.SLTToWorldPosition(placeHolder.X, placeHolder.Y, _boardHeight))
                    {
                        SpeedFactor = assetSpeedFactor
                    };

                    foreach (var tag in placeHolder.Tags)
                    {
                        if (tag.Equals(TagNameDefault, StringComparison.OrdinalIgnoreCase))
                        {
                            point.IsDefault = true;

                            if (_resetPointPositionIndex == -1)
                            {
                                _resetPointPositionIndex = _moverPathPoints.Count;
                            }
                        }

                        if (point.IsDefault && tag.ToLower().Contains(TagNameInit))
                        {
                            point.InitPause = float.Parse(tag.Split('_')[1]);
                        }

                        if (tag.ToLower().Contains(TagNameSpeed))
                        {
                            point.SpeedFactor = float.Parse(tag.Split('_')[1]) * 0.01f;
                        }

                        if (tag.ToLower().Contains(TagNamePause))
                        {
                            point.Pause = float.Parse(tag.Split('_')[1]);
                        }

                        if (tag.Equals(TagNameReset, StringComparison.OrdinalIgnoreCase))
                        {
                            point.ShouldResetToResetPoint = true;
                        }

                        if (tag.Equals(TagNameResetPoint, StringComparison.OrdinalIgnoreCase))
                        {
                            point.IsResetPoint = true;
                            _resetPointPositionIndex = _moverPathPoints.Count;
                        }
                    }

                    if (point.SpeedFactor == 0f)
                    {
                        point.SpeedFactor = 1f;
                    }

                    _moverPathPoints.Add(point);
                }

                // If neither default nor resetPoint was found, the index is -1 and this throws;
                // the catch reports it and keeps the points already added.
                if (_moverPathPoints[_resetPointPositionIndex].IsDefault)
                {
                    _moverPathPoints[_resetPointPositionIndex].IsResetPoint = true;
                }
            }
            catch (Exception e)
            {
                Bugsnag.Notify(new Exception("Error in AltPosition Tags " + e.StackTrace));
            }
        }
    }
}
