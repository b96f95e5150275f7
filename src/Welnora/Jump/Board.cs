/*
 * Builds one level board from a Saltr canvas board. InitCo reads every asset on the "pipes" layer
 * and spawns a pooled prefab for each kind it recognises. Each prefab becomes a child of this
 * transform, placed by BallSaltr.SLTToWorldPosition with the board's height. Assets with
 * alternative positions get an AssetMoverNew, and spinning obstacles get an AssetRotator. Creation
 * is spread over several frames, and the movers and rotators gathered in two lists start only
 * after every asset and the pass checkpoint exist, just before the ready callback runs.
 * OnDespawned empties and drops both lists, so each reuse of a pooled board must go through InitCo
 * before any create or start method runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welnora.Core.Utils;
using Welnora.Jump.Common;
using SaltrSDK.Domain.Model;
using SaltrSDK.Domain.Model.Canvas;
using UnityEngine;

namespace Welnora.Jump
{
    public class Board : Poolable
    {
        private const string PipeGOName = "Pipe";

        private const string GlassGOName = "GlassPipe";

        private const string BodyGOName = "Body";

        private const string ViewGOName = "View";

        public static float ScreenHeight = 667 * BallSaltr.SaltrToScreenScaleFactor;

        /// <summary>
        /// Only assets under this key in SltBoard.AssetsByLayerToken are built.
        /// </summary>
        private const string ObstacleLayerName = "pipes";

        /// <summary>
        /// Matched inside the lower-cased first tag of a rotating obstacle; the number after the
        /// underscore is a percentage, so "speed_150" gives 1.5.
        /// </summary>
        private const string TagNameSpeed = "speed_";

        /// <summary>
        /// Resolved in InitPools from PoolManager under PoolType.Default; every prefab on the board
        /// is spawned from it.
        /// </summary>
        private PathologicalGames.SpawnPool _defaultPool;

        public SLTCanvasBoard SltBoard { get; set; }

        /// <summary>
        /// Canvas height converted to screen units with the same scale factor as positions; the
        /// setter ignores its value.
        /// </summary>
        public float BoardHeight
        {
            get { return SltBoard.Height * BallSaltr.SaltrToScreenScaleFactor; }
            set { }
        }

        /// <summary>
        /// These token tests compare an asset's Token with enum member names through ToString, so a
        /// token must match the name exactly, case included.
        /// </summary>
        private static bool IsDotType(SLTAsset asset)
        {
            return asset.Token == AssetType.Dot.ToString() || asset.Token == AssetType.DotGlass.ToString();
        }

        private static bool IsPipeType(SLTAsset asset)
        {
            return asset.Token == AssetType.Pipe.ToString() || asset.Token == AssetType.PipeMoving.ToString();
        }

        private static bool IsSpikeBoxType(SLTAsset asset)
        {
            return asset.Token == AssetType.SpikeBox.ToString() || asset.Token == AssetType.SpikeBoxMoving.ToString();
        }

        private static bool IsGlassType(SLTAsset asset)
        {
            return asset.Token == AssetType.PipeGlass.ToString() || asset.Token == AssetType.PipeMovingGlass.ToString();
        }

        private static bool IsRotatingType(SLTAsset asset)
        {
            return asset.Token == AssetType.Circle.ToString() || asset.Token == AssetType.CircleGlass.ToString() ||
                   asset.Token == AssetType.Cross.ToString() || asset.Token == AssetType.YShape.ToString() ||
                   asset.Token == AssetType.Square.ToString() || asset.Token == AssetType.SquareGlass.ToString() ||
                   asset.Token == AssetType.CrossCurve.ToString() || asset.Token == AssetType.TriangleGlass.ToString();
        }

        #region dynamic

        /// <summary>
        /// Every mover created through AddMover, started together by StartMoverComponents.
        /// </summary>
        private List<AssetMoverNew> _allMovers;

        /// <summary>
        /// Rotators of spike boxes and rotating obstacles, started together by StartRotators.
        /// </summary>
        private List<AssetRotator> _allRotators;

        /// <summary>
        /// Next sprite sorting order for pipes; it starts at 0 and OnDespawned does not reset it,
        /// so it keeps climbing when the board is reused.
        /// </summary>
        private int _currentSortingOrder;

        /// <summary>
        /// Both lists are set to null here, and only InitCo creates them again.
        /// </summary>
        protected override void OnDespawned()
        {
            _allMovers.Clear();
            _allMovers = null;

            _allRotators.Clear();
            _allRotators = null;
        }

        /// <summary>
        /// readyCallback is invoked once, after all assets, the checkpoint, rotators and movers are
        /// set up; generateChest makes CreateGem spawn question chests instead of gems.
        /// </summary>
        public IEnumerator InitCo(Action readyCallback, bool generateChest = false)
        {
            _allMovers = new List<AssetMoverNew>();
            _allRotators = new List<AssetRotator>();
            // The pool must be resolved before the first Spawn call below.
            InitPools();
            var assets = SltBoard.AssetsByLayerToken[ObstacleLayerName];

            for (var i = 0; i < assets.Count; i++)
            {
                var asset = assets[i];

                // Dots are tested on their own; the other kinds form one else-if chain, so an
                // asset matches at most one of them, and tokens that match nothing are skipped.
                if (IsDotType(asset)) CreateDot(asset);
                if (IsPipeType(asset))
                {
                    CreatePipe(asset);
                }
                else if (IsGlassType(asset))
                {
                    CreateGlassPipe(asset);
                }
                else if (IsSpikeBoxType(asset))
                {
                    CreateSpikeBox(asset);
                }
                else if (asset.Token == AssetType.Gem.ToString())
                {
                    CreateGem(asset, generateChest);
                }
                else if (asset.Token == AssetType.Curve.ToString())
                {
                    CreateCurve(asset);
                }
                else if (IsRotatingType(asset))
                {
                    CreateRotatingObstacle(asset);
                }

                // Yields after indices 0, 10, 20 and so on, spreading creation over frames: 25
                // assets pause three times.
                if (i % 10 == 0)
                {
                    yield return null;
                }
            }

            // Rotators and movers start only after everything is spawned, so no obstacle moves
            // while the board is still half built.
            CreateCheckpoint();
            StartRotators();
            StartMoverComponents();

            readyCallback();
        }


        /// <summary>
        /// DotGlass uses the glass pool and every other dot the plain one; scale is uniform and
        /// taken from ScaleX only, so ScaleY is never read.
        /// </summary>
        private void CreateDot(SLTCanvasAsset asset)
        {
            var poolName = "DotObtacle";
            if (asset.Token == "DotGlass")
            {
                poolName = "GlassDotObtacle";
            }

            var dotTransform = _defaultPool.Spawn(poolName);
            dotTransform.localScale = new Vector3(asset.ScaleX, asset.ScaleX, asset.ScaleX);
            dotTransform.localPosition = BallSaltr.SLTToWorldPosition(asset.X, asset.Y, SltBoard.Height);

            transform.AddChild(dotTransform);

            // The mover sits on the View child but drives that child's parent, so the whole
            // spawned dot travels along the alternative positions.
            if (asset.AltPositions.Count > 0)
            {
                var mover = AddMover(dotTransform.Find(ViewGOName).gameObject, asset);
                dotTransform.gameObject.AddResettablePoolableComponent(mover);
            }

            // Saltr rotation is applied negated on the z axis, as it is for pipes and curves.
            dotTransform.localEulerAngles = new Vector3(0, 0, -1f * asset.Rotation);
        }

        /// <summary>
        /// Maps a curve's state token to a pool name; unknown tokens fall back to the plain small
        /// pipe curve.
        /// </summary>
        private Transform SpawnCurveTransform(string token)
        {
            string poolName;
            switch (token)
            {
                case "Pipe_small":
                    poolName = "Curve_Pipe_small";
                    break;
                case "Glass_small":
                    poolName = "Curve_Glass_small";
                    break;
                default:
                    poolName = "Curve_Pipe_small";
                    break;
            }

            return _defaultPool.Spawn(poolName);
        }

        private void CreateCurve(SLTCanvasAsset asset)
        {
            // The prefab is chosen from State.Token, not from Token.
            var curveTransform = this.SpawnCurveTransform(asset.State.Token);
            curveTransform.localPosition = BallSaltr.SLTToWorldPosition(asset.X, asset.Y, SltBoard.Height);

            transform.AddChild(curveTransform);

            if (asset.AltPositions.Count > 0)
            {
                var mover = AddMover(curveTransform.Find(ViewGOName).gameObject, asset);
                curveTransform.gameObject.AddResettablePoolableComponent(mover);
            }

            curveTransform.localEulerAngles = new Vector3(0, 0, -1f * asset.Rotation);
        }

        private void StartMoverComponents()
        {
            foreach (var assetMover in _allMovers)
            {
                assetMover.StartMoving();
            }
        }

        private void InitPools()
        {
            _defaultPool = PathologicalGames.PoolManager.Pools[PoolType.Default.ToString()];
        }

        /// <summary>
        /// Placed at Saltr point (0, 100), converted with the board height; its edge collider is
        /// enabled explicitly after spawning.
        /// </summary>
        private void CreateCheckpoint()
        {
            var checkpoint = _defaultPool.Spawn("PassCheckpoint");
            var checkpointPosition = BallSaltr.SLTToWorldPosition(0, 100, SltBoard.Height);
            transform.AddChild(checkpoint);
            checkpoint.localPosition = checkpointPosition;
            checkpoint.GetComponent<EdgeCollider2D>().enabled = true;
        }

        /// <summary>
        /// Works like CreatePipe but sets no sorting order, and the GlassPipe component on View
        /// also receives ScaleX.
        /// </summary>
        private void CreateGlassPipe(SLTCanvasAsset pipeGlassAsset)
        {
            var glassPipe = _defaultPool.Spawn(GlassGOName);
            var pipeView = glassPipe.Find(ViewGOName);
            PipeScaler.Scale(pipeView, pipeGlassAsset.ScaleX, pipeGlassAsset.ScaleY);

            var pipeGlassComponent = pipeView.GetComponent<GlassPipe>();
            pipeGlassComponent.ScaleX = pipeGlassAsset.ScaleX;

            glassPipe.localPosition =
                BallSaltr.SLTToWorldPosition(pipeGlassAsset.X, pipeGlassAsset.Y, SltBoard.Height);
            transform.AddChild(glassPipe);

            if (pipeGlassAsset.AltPositions.Count > 0)
            {
                var mover = AddMover(pipeView.gameObject, pipeGlassAsset);
                glassPipe.gameObject.AddResettablePoolableComponent(mover);
            }

            // Sets world rather than local rotation, so a rotated board would not add its own
            // rotation here.
            glassPipe.eulerAngles = new Vector3(0, 0, -pipeGlassAsset.Rotation);

            // Only the first glass pipe created while no hint is set becomes the hint target.
            if (!UIManager.Instance.PopupHint.IsHintGlassSet)
            {
                UIManager.Instance.PopupHint.SetHintGlass(glassPipe);
            }
        }

        private void CreatePipe(SLTCanvasAsset pipeAsset)
        {
            var pipe = _defaultPool.Spawn(PipeGOName);
            var pipeView = pipe.Find(ViewGOName);
            PipeScaler.Scale(pipeView, pipeAsset.ScaleX, pipeAsset.ScaleY);
            // Each pipe gets its own sorting orders, so later pipes draw over earlier ones.
            ApplyPipeSortingOrder(pipeView);

            pipe.localPosition = BallSaltr.SLTToWorldPosition(pipeAsset.X, pipeAsset.Y, SltBoard.Height);
            transform.AddChild(pipe);

            if (pipeAsset.AltPositions.Count > 0)
            {
                var mover = AddMover(pipeView.gameObject, pipeAsset);
                pipe.gameObject.AddResettablePoolableComponent(mover);
            }

            pipe.localEulerAngles = new Vector3(0, 0, -1f * pipeAsset.Rotation);
        }

        /// <summary>
        /// Body takes the next order and Highlight, when present, the one after it: with
        /// highlights, the first pipe takes 0 and 1 and the second starts at 2.
        /// </summary>
        private void ApplyPipeSortingOrder(Transform pipeViewTransform)
        {
            // Semi-fix of the pipe overlapping problem (in a non-generic way :( )
            var pipeSprite = pipeViewTransform.Find(BodyGOName);
            var highlight = pipeViewTransform.Find("Highlight");
            var pipeSpriteRenderer = pipeSprite.GetComponent<SpriteRenderer>();
            pipeSpriteRenderer.sortingOrder = _currentSortingOrder++;

            if (highlight != null)
            {
                var highlightSpriteRenderer = highlight.GetComponent<SpriteRenderer>();
                highlightSpriteRenderer.sortingOrder = _currentSortingOrder++;
            }
        }

        /// <summary>
        /// Spike boxes always spin. The rotator turns only View/Body at speed 5, with its direction
        /// taken from State.Token, while an optional mover on View shifts the whole box.
        /// </summary>
        private void CreateSpikeBox(SLTCanvasAsset spikeBoxAsset)
        {
            var spikeBox = _defaultPool.Spawn(AssetType.SpikeBox.ToString());
            spikeBox.localPosition =
                BallSaltr.SLTToWorldPosition(spikeBoxAsset.X, spikeBoxAsset.Y, SltBoard.Height);
            transform.AddChild(spikeBox);

            var spikeBoxBodyObject = spikeBox.Find("View/Body").gameObject;
            var rotator = this.AddRotator(spikeBoxBodyObject, spikeBoxAsset, 5.0f);
            _allRotators.Add(spikeBox.gameObject.AddResettablePoolableComponent(rotator));

            if (spikeBoxAsset.AltPositions.Count > 0)
            {
                var mover = AddMover(spikeBox.Find(ViewGOName).gameObject, spikeBoxAsset);
                spikeBox.gameObject.AddResettablePoolableComponent(mover);
            }

            // Unlike pipes, the rotation is applied without negation and in world space.
            spikeBox.eulerAngles = new Vector3(0, 0, spikeBoxAsset.Rotation);
        }

        /// <summary>
        /// Gems never move: alternative positions are only candidate spawn spots, and one is picked
        /// at random.
        /// </summary>
        private void CreateGem(SLTCanvasAsset asset, bool generateChest = false)
        {
            var gem =
                _defaultPool.Spawn(
                    generateChest ? AssetType.QuestionChest.ToString() : AssetType.Gem.ToString());
            Vector2 gemPosition;

            var nPositions = asset.AltPositions.Count;
            if (nPositions > 0)
            {
                // The int overload excludes the upper bound, so with 3 positions the index is 0, 1
                // or 2.
                var randomIndex = UnityEngine.Random.Range(0, nPositions);

                gemPosition = BallSaltr.SLTToWorldPosition(asset.AltPositions[randomIndex].X,
                    asset.AltPositions[randomIndex].Y, SltBoard.Height);
            }
            else
            {
                gemPosition = BallSaltr.SLTToWorldPosition(asset.X, asset.Y, SltBoard.Height);
            }

            // Chest spawning orientation is forced to MIDDLE
            gemPosition = new Vector2(0.0f, gemPosition.y);

            // The collider is enabled explicitly before the gem is placed.
            gem.GetComponent<BoxCollider2D>().enabled = true;

            gem.localPosition = gemPosition;
            transform.AddChild(gem);
        }

        /// <summary>
        /// Builds the pool name from an optional size prefix in State.Token plus the asset Token. A
        /// state of "Small_RotateCW" with token "Circle" spawns "SmallCircle", while a state
        /// without an underscore gives "BigCircle".
        /// </summary>
        private void CreateRotatingObstacle(SLTCanvasAsset obstacleAsset)
        {
            // Only the first tag is read for speed; with no speed tag the rotation speed stays 1.
            var tag = obstacleAsset.Tags.FirstOrDefault();
            var rotationSpeed = 1.0f;
            if (!string.IsNullOrEmpty(tag) && tag.ToLower().Contains(TagNameSpeed))
            {
                rotationSpeed = float.Parse(tag.Split('_')[1]) * 0.01f;
            }

            var assetType = "Big";
            var token = obstacleAsset.State.Token;
            if (token.Contains("_"))
            {
                assetType = token.Split('_')[0];
                // State.Token is cut to its suffix while AddRotator runs, so the direction is
                // parsed from, for example, "RotateCW". It is restored before AddMover sees the
                // asset.
                obstacleAsset.State.Token = token.Split('_')[1];
            }

            assetType += obstacleAsset.Token;

            var rotatingObstacle = _defaultPool.Spawn(assetType);
            rotatingObstacle.localPosition =
                BallSaltr.SLTToWorldPosition(obstacleAsset.X, obstacleAsset.Y, SltBoard.Height);
            transform.AddChild(rotatingObstacle);

            var viewObject = rotatingObstacle.Find(ViewGOName).gameObject;
            // The initial rotation goes on View, which is also the object the rotator turns.
            viewObject.transform.localEulerAngles = new Vector3(0, 0, obstacleAsset.Rotation);
            var rotator = this.AddRotator(viewObject, obstacleAsset, rotationSpeed);
            _allRotators.Add(rotatingObstacle.gameObject.AddResettablePoolableComponent(rotator));

            obstacleAsset.State.Token = token;
            if (obstacleAsset.AltPositions.Count > 0)
            {
                var mover = AddMover(viewObject, obstacleAsset);
                rotatingObstacle.gameObject.AddResettablePoolableComponent(mover);
            }
        }

        private void StartRotators()
        {
            foreach (var assetRotator in _allRotators)
            {
                assetRotator.StartRotating();
            }
        }

        /// <summary>
        /// Returns null when the object, asset, state or state token is missing; otherwise it adds
        /// a rotator with direction and speed set but not yet started.
        /// </summary>
        private AssetRotator AddRotator(GameObject gameObjectToRotate, SLTCanvasAsset asset,
            float rotationSpeed = 5.0f)
        {
            if (gameObjectToRotate == null || asset == null || asset.State == null || asset.State.Token == null)
            {
                return null;
            }

            RotateDirection direction;
            asset.State.Token.TryParseEnum(out direction);

            var rotator = gameObjectToRotate.AddComponent<AssetRotator>();
            rotator.RotateDirection = direction;
            rotator.Speed = rotationSpeed;
            return rotator;
        }

        /// <summary>
        /// Init runs right after AddComponent so the mover captures its parent; the mover only
        /// starts later, in StartMoverComponents.
        /// </summary>
        private AssetMoverNew AddMover(GameObject gameObjectToMove, SLTCanvasAsset asset)
        {
            var assetMover = gameObjectToMove.AddComponent<AssetMoverNew>();
            assetMover.Init(asset, SltBoard.Height);
            _allMovers.Add(assetMover);

            return assetMover;
        }
        #endregion
    }
}
