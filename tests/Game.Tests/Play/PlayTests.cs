/*
 * Plays the core game through host commands: starting from the title screen, flapping, passing
 * board checkpoints, scoring glass and gems, dying and restarting. Two moving-part components are
 * also tested on bare objects of their own. Ball and Boards look their objects up on each use, so
 * they follow whatever the current scene holds. Assertions read physics state, UI texts, printed
 * analytics and sound lines, and saved preferences.
 */
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using SaltrSDK.Domain.InternalModel.Canvas;
using SaltrSDK.Domain.Model.Canvas;
using Soomla;
using Soomla.Product;
using UnityEngine;
using UnityEngine.UI;
using Welnora.Jump;
using Welnora.Jump.Common;
using Xunit;

namespace Game.Tests.Play
{
    public class PlayTests : GameTest
    {
        /// <summary>
        /// The press on the start popup's free space that begins a game.
        /// </summary>
        private const string Press = "press Game/UI/PopupLevelStart/FreeSpaceLevelStart";
        private static Welnora.Jump.Ball Ball { get { return Find("Ball/BallArchetype").GetComponent<Welnora.Jump.Ball>(); } }
        private static Transform Boards { get { return Find("Game/BoardsContainer").transform; } }

        /// <summary>Flaps up; six taps bring the second board's glass pipe near the camera.</summary>
        private void Climb(int taps)
        {
            // Each tap is followed by 0.4 s, so six taps span 2.4 s of play.
            for (int i = 0; i < taps; i++) Run("tap", "wait 0.4");
        }

        [Fact]
        public void PressingTheTitleScreenStartsTheGame()
        {
            StartAtTitleScreen();
            Assert.Null(Find("Game/UI/ScoreUI"));
            Run(Press, "wait 0.5");

            Assert.Null(Find("Game/UI/PopupLevelStart"));
            Assert.Equal("start", UIManager.Instance.LevelStartPopup.ExitCode);
            Assert.Equal("0", Text("Game/UI/ScoreUI/Container/Score"));
            Assert.True(Level.IsGameStarted);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ATapFlapsTheBallUpWithoutGravityThenItFalls()
        {
            StartAtTitleScreen();
            Run(Press);
            float start = Ball.transform.position.y;
            Run("tap");

            // A tap sets the upward velocity to the configured Force and zeroes gravity; waiting
            // CancellationTime plus 0.05 s brings gravity back.
            Assert.Equal(BallSaltr.FeatureGameSettings.Force, Ball.rigid.velocity.y);
            Assert.Equal(0, Ball.rigid.gravityScale);
            Assert.Equal("Exit", Ball.GetComponent<Animator>().PlayingClip);
            Assert.True(Printed("[sound] Tap"));
            Run("wait " + (BallSaltr.FeatureGameSettings.CancellationTime + 0.05f));
            Assert.Equal(BallSaltr.FeatureGameSettings.Gravity, Ball.rigid.gravityScale);
            Run("wait 0.3");
            float top = Ball.transform.position.y;
            // The ball peaks more than 2 units above its start, and a second later it is more than
            // 2 below the peak.
            Assert.True(top > start + 2);
            Run("wait 1");
            Assert.True(Ball.transform.position.y < top - 2);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PassingCheckpointsStacksBoardsAndReturnsTheOldestToThePool()
        {
            // Dev mode shows the current board's token in TxtLevelName.
            GameManager.isDevMode = true;
            StartAtTitleScreen();
            Run(Press, "tap");
            var first = Boards.GetChild(0);
            var pipe = first.Find("Pipe");
            Assert.Equal(2, Boards.childCount);
            Assert.Equal("easy1", Text("Game/UI/TxtLevelName"));
            // The pipe's local position matches the game's own conversion of its board
            // coordinates.
            Assert.Equal(BallSaltr.SLTToWorldPosition(90, 420, 667), (Vector2)pipe.localPosition);
            Assert.True(Boards.GetChild(1).position.y > first.position.y);

            // Leaving a checkpoint adds the next board; at the third board the first one is
            // disabled and parented back under the Default pool, so three children remain.
            Run("leave PassCheckpoint", "wait 0.5");
            Assert.Equal(3, Boards.childCount);
            Assert.Equal("easy2", Text("Game/UI/TxtLevelName"));
            Run("leave Board1/PassCheckpoint", "wait 0.5");
            Assert.Equal(3, Boards.childCount);
            Assert.False(first.gameObject.activeSelf);
            Assert.Equal(PoolManager.Pools["Default"].transform, first.parent);

            Run("leave Board2/PassCheckpoint", "wait 0.5");
            Assert.Equal(new[] { "Board1", "Board2", "Board3" }, Boards.Cast<Transform>().Select(b => b.name));
            // Glass follows easy1 and easy2 here; which board comes after the easy ones is random,
            // and the base class seeds Random on every restart, so the draw repeats.
            Assert.Equal("glass", Text("Game/UI/TxtLevelName"));
            // The rotator on the first remaining board and the mover on the last both change
            // within a second, so both boards animate once placed.
            var rotator = Boards.GetChild(0).GetComponentInChildren<AssetRotator>().transform;
            var mover = Boards.GetChild(2).GetComponentInChildren<AssetMoverNew>().transform.parent;
            var (angle, place) = (rotator.eulerAngles.z, mover.localPosition);
            Run("wait 1");
            Assert.NotEqual(angle, rotator.eulerAngles.z);
            Assert.NotEqual(place, mover.localPosition);
            Assert.True(Printed("[analytics] BoardPassed BoardName=easy1"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AMoverResetToAPausedPointWaitsThereBeforeMovingOn()
        {
            // The mover moves its parent, so the view is given one. Both points lie at y 300: the
            // first is the default, tagged pause_1000; the second is tagged reset.
            var mover = new GameObject("View").AddComponent<AssetMoverNew>();
            mover.transform.SetParent(new GameObject("Mover").transform);
            mover.Init(new SLTCanvasAsset { Tags = new List<string>(), AltPositions = new List<SLTCanvasAssetPlaceHolder> {
                new SLTCanvasAssetPlaceHolder { X = 200, Y = 300, Tags = new List<string> { "default", "pause_1000" } },
                new SLTCanvasAssetPlaceHolder { X = 300, Y = 300, Tags = new List<string> { "reset" } } } }, 667);
            mover.StartMoving();

            // At 3 s the mover is expected to sit at the default point, and by 4 s to have moved
            // off it.
            Run("wait 3");
            Assert.Equal((Vector3)BallSaltr.SLTToWorldPosition(200, 300, 667), mover.transform.parent.localPosition);
            Run("wait 1");
            Assert.NotEqual((Vector3)BallSaltr.SLTToWorldPosition(200, 300, 667), mover.transform.parent.localPosition);
        }

        [Fact]
        public void AClockwiseRotatorTurnsClockwise()
        {
            var rotator = new GameObject("Rotator").AddComponent<Rigidbody2D>().gameObject.AddComponent<AssetRotator>();
            rotator.RotateDirection = RotateDirection.Clockwise;
            rotator.Speed = 5;
            rotator.StartRotating();
            Run("wait 0.1");
            // Rigidbody2D rotation grows counterclockwise, so clockwise turning drives it below 0.
            Assert.True(rotator.GetComponent<Rigidbody2D>().rotation < 0);
        }

        [Fact]
        public void GlassAndGemsCountUpOnTheHudOneByOneAndTheFirstGlassRemovesTheSafetyFloor()
        {
            StartAtTitleScreen();
            Run(Press);
            // Six taps bring the glass pipe within reach; smashing it scores 1 and removes the
            // floor collider that guards the first fall.
            Climb(6);
            Run("touch GlassPipe/View", "wait 2");
            Assert.True(Printed("[sound] glass"));
            Assert.Null(Find("Game/Environment/ColliderForNoDieAfterFirstFall"));
            Assert.Equal("1", Text("Game/UI/ScoreUI/Container/Score"));

            // The gem adds 3, counted up one at a time: 2 shows at 1.45 s and 4 by 1.95 s, after
            // which HitAnim is gone.
            Run("touch Gem", "wait 1.45");
            Assert.Equal("2", Text("Game/UI/ScoreUI/Container/Score"));
            Run("wait 0.5");
            Assert.Equal("4", Text("Game/UI/ScoreUI/Container/Score"));
            Assert.Null(Find("Game/UI/ScoreUI/Container/HitAnim"));

            var floater = Find("Game/UI/ScoreUI/Container/TxtAdded").transform;
            // Two floaters of 3 start from the same x, and each adds 3: 4 + 3 + 3 = 10.
            UIManager.Instance.ScoreUI.ShowAddedFloater(3);
            Run("wait 1");
            float x = floater.position.x;
            UIManager.Instance.ScoreUI.ShowAddedFloater(3);
            Run("wait 1");
            Assert.Equal(x, floater.position.x);
            Assert.Equal("10", Text("Game/UI/ScoreUI/Container/Score"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void DeathEndsTheGameAndTheLevelEndShowsTheNewBestScore()
        {
            StartAtTitleScreen();
            Run(Press, "tap", "wait 0.3", "touch Gem", "wait 2", "touch DotObtacle/View");
            // After the crash the boards stay for 0.6 s, then go, and the level end popup follows
            // 0.3 s later.
            Assert.True(Printed("[sound] Crash"));
            Assert.NotNull(Find("Game/BoardsContainer"));
            Run("wait 0.6");
            Assert.Null(Find("Game/BoardsContainer"));
            Assert.Null(Find("Game/UI/PopupLevelEnd"));
            Run("wait 0.3");
            Assert.NotNull(Find("Game/UI/PopupLevelEnd"));
            Run("wait 3");

            // The gem's 3 points make the new best score and count as 3 of the 15 gems toward the
            // next hero.
            Assert.Equal("3", Text("Game/UI/PopupLevelEnd/TopPart/NewHighScoreCount"));
            Assert.Equal("3/15", Text("Game/UI/PopupLevelEnd/MiddleBar/ProgressBar/Gauge/GemCount/Text"));
            Assert.True(Printed("[analytics] GamePlayed Score=3, IsHighScore=True") && Printed("Experiment_HeroPrices=A"));
            Assert.True(Printed("[play games] score 3 reported"));
            Assert.True(Printed("[analytics] BoardFailed BoardName=easy1"));
            Assert.Empty(Engine.Errors);
            // Restarting without a boot still reads the saved best score, average score and gem
            // balance from the data folder.
            Restart(boot: false);
            Assert.Equal(3, PlayerPrefsUtils.GetBestScore());
            Assert.Equal(3, PlayerPrefsUtils.GetAverageScore());
            Assert.Equal(3, PurchaseController.Instance.GetCurrencyBalance(CurrencyType.Gem));
        }

        [Fact]
        public void RestartStartsANewGameThatHighlightsTheHudOnceTheBestIsPassed()
        {
            StartAtTitleScreen();
            Run(Press, "tap", "wait 0.3", "touch Gem", "wait 2", "touch BottomObstacle", "wait 3");
            var level = Find("Game/CameraObject/Level");
            Run("click Game/UI/PopupLevelEnd/BottomButtons/BtnRestart", "wait 1");

            // A UnityEngine.Object converts to false once destroyed, so this checks that the old
            // level object is gone.
            Assert.False(level);
            Assert.NotNull(Find("Game/UI/PopupLevelStart"));
            Assert.Equal(2, PlayerPrefs.GetInt("TotalPlayCount"));
            Run(Press);
            Climb(6);
            // The glass gives 1, below the best of 3, so no highlight; the gem brings the score to
            // 4, past the best, and the HUD highlight appears.
            Run("touch GlassPipe/View", "wait 2");
            Assert.Null(Find("Game/UI/ScoreUI/Container/HitAnim"));
            Run("touch Gem", "wait 2");
            Assert.NotNull(Find("Game/UI/ScoreUI/Container/HitAnim"));
            Assert.Empty(Engine.Errors);
        }
    }
}
