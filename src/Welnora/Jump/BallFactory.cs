/*
 * Creates a ball by instantiating the wrapped ball prefab and initialising the Ball component on
 * its BallArchetype child with the given position and revive flag.
 */
using Welnora.Core.Utils;
using UnityEngine;

namespace Welnora.Jump
{
    public class BallFactory
    {
        public static Ball CreateBall(Vector3 position, bool isRevivedBall)
        {
            var ball = InstantiateBall();
            ball.Init(position, isRevivedBall);
            return ball;
        }

        static Ball InstantiateBall()
        {
            var instance = Util.Create("Prefabs/GameplayHeroes/WrappedBall", "Ball");
            // The returned Ball is on the child object, not on the wrapper root.
            return instance.GetChild<Ball>("BallArchetype");
        }
    }
}
