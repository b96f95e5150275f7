/*
 * Moves an asset along its alternative positions with DOTween. StartMoving turns the asset's alt
 * positions and their tags into MoverPathPoints and, after a 0.4 s wait, StartSequence tweens the
 * parent transform from point to point. StartSequence chains itself through each tween's
 * OnComplete. Direction is set to Forward at the first point and Backward at the last. Tags set
 * per-point speed, pauses, a one-time initial pause on the default point, and jumps back to a
 * reset point. PauseAnimation and PlayAnimation act only on the current tween.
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
    public class AssetMover : MonoBehaviour
    {
        private const string TagNameInit = "init_";

        private const string TagNameDefault = "default";

        private const string TagNameReset = "reset";

        private const string TagNameSpeed = "speed_";

        private const string TagNamePause = "pause_";

        private const string TagNameResetPoint = "resetPoint";

        /// <summary>
        /// Units per second at SpeedFactor 1, because the tween is speed based.
        /// </summary>
        private const float MovingDefaultSpeed = 1.5f;

        private Tween _tween;

        private int _currentPositionIndex;

        /// <summary>
        /// Stays -1 until a default or resetPoint tag is parsed; it is not reset between parses.
        /// </summary>
        private int _resetPointPositionIndex = -1;

        private float _boardHeight;

        /// <summary>
        /// Set once the default point's initial pause has been used, so that pause applies only on
        /// the first pass.
        /// </summary>
        private bool _initSetted;

        private List<MoverPathPoint> _moverPathPoints = new List<MoverPathPoint>();

        private AltPositionDirection _altPositionDirection = AltPositionDirection.Forward;

        public SLTCanvasAsset SltAsset { private get; set; }

        public void Init(SLTCanvasAsset asset, float boardHeight)
        {
            SltAsset = asset;
            _boardHeight = boardHeight;
        }

        /// <summary>
        /// An asset with fewer than two alt positions never starts a tween, so pause and play do
        /// nothing.
        /// </summary>
        public void StartMoving()
        {
            this.ParseMoverPathOutOfAltPositions();
            if (_moverPathPoints.Count > 1)
            {
                _currentPositionIndex = 0;
                this.StartCoroutine(this.StartSequenceCo());
            }
        }

        private IEnumerator StartSequenceCo()
        {
            yield return new WaitForSeconds(0.4f);
            this.StartSequence();
        }

        private void StartSequence()
        {
            if (_currentPositionIndex == 0)
            {
                _altPositionDirection = AltPositionDirection.Forward;
            }
            else if (_currentPositionIndex == _moverPathPoints.Count - 1)
            {
                _altPositionDirection = AltPositionDirection.Backward;
            }

            // The direction's integer value is added to the index to pick the next point.
            var nextPointIndex = _currentPositionIndex + (int)_altPositionDirection;
            var currentPoint = _moverPathPoints[_currentPositionIndex];
            var nextPoint = _moverPathPoints[nextPointIndex];

            var delay = 0f;
            // The init pause replaces the starting delay and the point's own pause is added on
            // top; both are in thousandths of a second.
            if (!_initSetted && currentPoint.IsDefault && currentPoint.InitPause > 0f)
            {
                delay = currentPoint.InitPause;
                _initSetted = true;
            }

            if (currentPoint.Pause > 0f)
            {
                delay += currentPoint.Pause;
            }

            // A reset point moves the parent straight to the reset index and restarts from there;
            // the current point's pause goes unused in this branch.
            if (currentPoint.ShouldResetToResetPoint)
            {
                _currentPositionIndex = _resetPointPositionIndex;
                _altPositionDirection = AltPositionDirection.Forward;
                transform.parent.localPosition = _moverPathPoints[_currentPositionIndex].Position;
                this.StartSequence();
            }
            else
            {
                // With SetSpeedBased the second argument is a speed: speed_200 gives 2 × 1.5 = 3
                // units per second.
                _tween = transform.parent.DOLocalMove(nextPoint.Position, currentPoint.SpeedFactor * MovingDefaultSpeed, false)
                    .SetSpeedBased(true)
                    .SetEase(Ease.Linear);
                // The index advances when the tween is built, so OnComplete continues from the
                // point just reached.
                _currentPositionIndex = nextPointIndex;
                if (delay != 0f)
                {
                    // Converts to seconds: pause_500 becomes a 0.5 s delay.
                    _tween.SetDelay(delay * 0.001f);
                }

                _tween.OnComplete(this.StartSequence);
                _tween.Play();
            }
        }

        /// <summary>
        /// Killing without completing keeps the chained OnComplete from running on a destroyed
        /// object.
        /// </summary>
        private void OnDestroy()
        {
            if (_tween != null)
            {
                _tween.Kill(false);
            }
        }

        public void PauseAnimation()
        {
            if (_tween != null)
            {
                _tween.Pause();
            }
        }

        public void PlayAnimation()
        {
            if (_tween != null)
            {
                _tween.Play();
            }
        }

        /// <summary>
        /// Asset-level speed comes from the first tag that starts with "speed_" (case-sensitive),
        /// read as a percentage; it is 1 when there is no such tag.
        /// </summary>
        private float ParseAssetSpeedFactorTag()
        {
            var speedFactor = 1.0f;

            if (SltAsset.Tags != null && SltAsset.Tags.Count > 0)
            {
                var tag = SltAsset.Tags.FirstOrDefault(s => s.StartsWith(TagNameSpeed));

                if (tag != null)
                {
                    speedFactor = float.Parse(tag.Split('_')[1]) * 0.01f;
                }
            }

            return speedFactor;
        }

        /// <summary>
        /// Tags default, reset and resetPoint must match whole, in any case. init_, speed_ and
        /// pause_ may appear anywhere in the lower-cased tag, and their value is the text after the
        /// first underscore.
        /// </summary>
        private void ParseMoverPathOutOfAltPositions()
        {
            try
            {
                var assetSpeedFactor = this.ParseAssetSpeedFactorTag();
                _moverPathPoints.Clear();

                foreach (var sltCanvasAssetPlaceHolder in SltAsset.AltPositions)
                {
                    var point = new MoverPathPoint(BallSaltr.SLTToWorldPosition(sltCanvasAssetPlaceHolder.X, sltCanvasAssetPlaceHolder.Y, _boardHeight));
                    point.SpeedFactor = assetSpeedFactor;

                    foreach (var tag in sltCanvasAssetPlaceHolder.Tags)
                    {
                        if (tag.Equals(TagNameDefault, StringComparison.OrdinalIgnoreCase))
                        {
                            point.IsDefault = true;

                            if (_resetPointPositionIndex == -1)
                            {
                                _resetPointPositionIndex = _moverPathPoints.Count;
                            }
                        }

                        // init_ counts only when a default tag came earlier in the same point's
                        // tag list.
                        if (point.IsDefault && tag.ToLower().Contains(TagNameInit))
                        {
                            point.InitPause = float.Parse(tag.Split('_')[1]);
                        }

                        if (tag.ToLower().Contains(TagNameSpeed))
                        {
                            // A point's own speed tag overrides the asset-level speed.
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
                            // The last resetPoint tag wins over the first default point.
                            _resetPointPositionIndex = _moverPathPoints.Count;
                        }
                    }

                    // speed_0 would give a zero speed, so it falls back to 1.
                    if (point.SpeedFactor == 0f)
                    {
                        point.SpeedFactor = 1f;
                    }

                    _moverPathPoints.Add(point);
                }

                // With no default or resetPoint tag the index is -1, this lookup throws, and the
                // catch reports it. Points added before the throw are kept, just as when a
                // malformed number makes float.Parse throw.
                if (_moverPathPoints[_resetPointPositionIndex].IsDefault)
                {
                    _moverPathPoints[_resetPointPositionIndex].IsResetPoint = true;
                }
            }
            catch (Exception e)
            {
                // Only the stack trace is sent, the exception is not rethrown, and the mover keeps
                // whatever path was built.
                Bugsnag.Notify(new Exception("Error in AltPosition Tags " + e.StackTrace));
            }
        }
    }
}
