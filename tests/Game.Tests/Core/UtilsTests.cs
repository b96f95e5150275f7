/*
 * Covers three helpers. BroadcastCollision forwards a child collider's contacts to its parent as
 * messages. ScreenManager raises ScreenSizeChange when the camera or screen changes.
 * LookAtPosition turns an object towards a target.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using Welnora.Core.Utils;
using Xunit;

namespace Game.Tests.Core
{
    public class UtilsTests : GameTest
    {
        private class Receiver : MonoBehaviour
        {
            public readonly List<string> Heard = new List<string>();

            /// <summary>
            /// The last value records whether Collision is null, which it is for trigger contacts.
            /// </summary>
            void OnChildTriggerEnter2D(CollisionInfo info) { Heard.Add("trigger " + info.Self.name + " " + info.Collider.name + " " + (info.Collision == null)); }
            void OnChildCollisionExit2D(CollisionInfo info) { Heard.Add("exit " + info.Self.name + " " + info.Collision.gameObject.name); }
        }

        [Fact]
        public void BroadcastCollisionRelaysTheChildsContactsToItsParent()
        {
            var receiver = Engine.Build(() =>
            {
                var board = SceneKit.Add<Receiver>("Board");
                SceneKit.Obj("Spike", board.transform, typeof(BoxCollider2D), typeof(BroadcastCollision));
                SceneKit.Obj("Ball", null, typeof(CircleCollider2D));
                return board;
            });
            var spike = GameObject.Find("Spike");
            var ball = GameObject.Find("Ball");

            // The spike is a trigger while touched and a solid collider while left. One contact
            // therefore yields a trigger-enter message and the other a collision-exit message,
            // both naming the spike as Self and the ball as the other side.
            spike.GetComponent<BoxCollider2D>().isTrigger = true;
            Engine.Touch(ball, spike);
            spike.GetComponent<BoxCollider2D>().isTrigger = false;
            Engine.Leave(ball, spike);

            Assert.Equal(new[] { "trigger Spike Ball True", "exit Spike Ball" }, receiver.Heard);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ScreenManagerRaisesScreenSizeChangeWhenTheCameraSizeChanges()
        {
            var camera = Engine.Build(() =>
            {
                var go = SceneKit.Obj("Main Camera", null, typeof(Camera));
                go.tag = "MainCamera";
                SceneKit.Obj("Screen", null, typeof(ScreenManager));
                return go.GetComponent<Camera>();
            });
            var changes = new List<string>();
            // The manager is looked up under the name "ScreenEvent", not under the "Screen" object
            // built above.
            GameObject.Find("ScreenEvent").GetComponent<ScreenManager>().ScreenSizeChange +=
                a => changes.Add(a.PreviousSize + " " + a.CurrentSize + " " + a.OrthographicSize);
            Engine.Run(0.1f);
            // With nothing changed, no event is raised during the first tenth of a second.
            Assert.Empty(changes);

            // A change of orthographic size alone raises the event with equal previous and current
            // sizes. Widening the screen from 1080 to 1440 raises it again with both sizes and
            // size 8.
            camera.orthographicSize = 8f;
            Engine.Run(0.1f);
            Screen.width = 1440;
            Engine.Run(0.1f);
            Assert.Equal(new[] { "(1080.00, 1920.00) (1080.00, 1920.00) 8", "(1080.00, 1920.00) (1440.00, 1920.00) 8" }, changes);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LookAtPositionTurnsAnUpFacingSpriteToItsTarget()
        {
            var looker = Engine.Build(() => SceneKit.Add<LookAtPosition>("Arrow"));
            looker.Target = SceneKit.Obj("Target").transform;
            looker.Target.position = new Vector3(1, 0, 0);
            // With an up-facing sprite and the target along +x, the rotated up vector should point
            // to (1, 0), to three decimals, after one step.
            looker.faceing = LookAtPosition.FacingDirection.UP;
            looker.IsStartedLooking = true;
            Engine.Step();

            var up = looker.transform.rotation * Vector3.up;
            Assert.Equal(1f, up.x, 3);
            Assert.Equal(0f, up.y, 3);
        }
    }
}
